/*
 * Drives an enemy along a NavMesh through a route picked by the game manager: an entrance, several
 * rooms, then a last entry. Update does one of three things: it waits out a taunt, it wanders a
 * room's child waypoints until admiration reaches 100, or it walks to the next route entry.
 * Arriving at the entrance starts the visit and arriving at a room starts admiring it. Arriving at
 * the last entry sends the enemy to the object tagged Exit, where it costs a life and is
 * destroyed. Every step measures arrival against nextWaypoint.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyScript : MonoBehaviour
{
    /// <summary>
    /// Number of rooms in the route; the route holds two more entries, the entrance and the last
    /// entry.
    /// </summary>
    [SerializeField] private int roomsCount = 3;
    [SerializeField] private GameObject[] targetRooms;
    [SerializeField] private float targetDistance;
    [SerializeField] public float walkSpeed;
    [SerializeField] private float runSpeed;
    [SerializeField] private float admirationPerSec;
    private bool startedVisit;
    [SerializeField] private GameObject nextWaypoint;
    private int targetRoomIndex;
    private bool isAdmiringRoom;
    [SerializeField] private float admiringProgress;
    private GameObject[] currentRoomWaypoints;
    [SerializeField] private int currentWaypointIndex;
    private bool bye;
    private bool taunted;
    /// <summary>
    /// Seconds a taunt lasts before the enemy heads back to nextWaypoint.
    /// </summary>
    private float tauntTimer = 5;
    private float tauntStartTime;
    private GameManagerScript theGameManager;
    public NavMeshAgent myNavMeshAgent;
    private GameObject destBar;
    // Start is called before the first frame update
    void Start()
    {
        theGameManager = FindObjectOfType<GameManagerScript>();
        myNavMeshAgent = GetComponent<NavMeshAgent>();
        myNavMeshAgent.speed = walkSpeed;
        // The first child is used as the sprite holder that shows the next room's image.
        destBar = this.transform.GetChild(0).gameObject;
        // With roomsCount 3 the route has 5 entries: index 0 is the entrance, 1 to 3 are rooms and
        // 4 is the last entry.
        targetRooms = theGameManager.GetRandomWaypoints(roomsCount);
        SetNextRoom();
    }

    // Update is called once per frame
    void Update()
    {
        // While taunted nothing else runs, so admiration and route progress pause until Untaunt.
        if (taunted)
        {
            if (Time.time - tauntStartTime >= tauntTimer)
            {
                Untaunt();
            }
        }
        else
        {
            if (isAdmiringRoom)
            {
                AdmireCurrentRoom();
            }
            else
            {
                BetweenRooms();
            }
        }
    }

    private void Untaunt()
    {
        taunted = false;
        // Restores whatever nextWaypoint held before the taunt, either a room waypoint or a route
        // entry.
        myNavMeshAgent.destination = nextWaypoint.transform.position;
    }

    /// <summary>
    /// A second taunt while already taunted restarts the timer from now.
    /// </summary>
    public void GetTaunted(Vector3 litterBoxPos)
    {
        taunted = true;
        tauntStartTime = Time.time;
        myNavMeshAgent.destination = litterBoxPos;
    }

    private void AdmireCurrentRoom()
    {
        // Progress is checked before it grows, so the visit ends on the frame after it first
        // reaches 100; at 20 per second that takes about five seconds.
        if (admiringProgress >= 100)
        {
            //VISIT ENDED
            isAdmiringRoom = false;
            // Moves to the next route entry; BetweenRooms then walks there and decides whether to
            // admire it or exit.
            targetRoomIndex++;
            SetNextRoom();
        }
        else
        {
            admiringProgress += admirationPerSec * Time.deltaTime;

            if(Vector3.Distance(transform.position, nextWaypoint.transform.position) < targetDistance)
            {
                currentWaypointIndex++;
                // Wraps to the first waypoint, so the enemy loops the room until admiration ends.
                if(currentWaypointIndex >= currentRoomWaypoints.Length)
                {
                    currentWaypointIndex = 0;
                }
                SetNextWaypoint();
            }
        }      
    }

    private void BetweenRooms()
    {
        if (Vector3.Distance(transform.position, nextWaypoint.transform.position) < targetDistance)
        {
            if (bye)
            {
                theGameManager.ReduceLives();
                Destroy(this.gameObject);
            }
            else
            {
                if (!startedVisit)
                {
                    // Only the arrival at the entrance takes this branch, so the entrance is never
                    // admired.
                    startedVisit = true;
                    targetRoomIndex++;
                    SetNextRoom();
                }
                else
                {
                    // Reaching the last route entry leads on to the Exit object instead of
                    // admiring it.
                    if (targetRoomIndex == targetRooms.Length - 1)
                    {
                        ExitHouse();
                    }
                    else
                    {
                        StartAdmiringRoom();
                    }
                }
            }
        }
    }

    private void SetNextRoom()
    {
        nextWaypoint = targetRooms[targetRoomIndex];
        myNavMeshAgent.destination = nextWaypoint.transform.position;
        // Only rooms show their sprite on the bar; the entrance and the last entry clear it.
        if(targetRoomIndex > 0 && targetRoomIndex < targetRooms.Length - 1)
        {
            destBar.GetComponent<SpriteRenderer>().sprite = targetRooms[targetRoomIndex].GetComponentInChildren<SpriteRenderer>().sprite;
        } else
        {
            destBar.GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    private void StartAdmiringRoom()
    {
        isAdmiringRoom = true;
        admiringProgress = 0;
        // The room's last child is left out of the waypoint list, so a room with 4 children gives
        // waypoints from children 0 to 2.
        currentRoomWaypoints = new GameObject[nextWaypoint.transform.childCount - 1];
        currentWaypointIndex = 0;
        for (int i = 0; i < currentRoomWaypoints.Length; i++)
        {
            currentRoomWaypoints[i] = nextWaypoint.transform.GetChild(i).gameObject;
        }
        SetNextWaypoint();
    }

    private void SetNextWaypoint()
    {
        nextWaypoint = currentRoomWaypoints[currentWaypointIndex];
        myNavMeshAgent.destination = nextWaypoint.transform.position;
    }

    private void ExitHouse()
    {
        nextWaypoint = GameObject.FindGameObjectWithTag("Exit");
        myNavMeshAgent.destination = nextWaypoint.transform.position;
        // bye makes the next arrival in BetweenRooms cost a life and destroy the enemy.
        bye = true;
    }

}
