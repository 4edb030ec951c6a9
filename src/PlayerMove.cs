/*
 * Moves the player on the NavMesh from the WASD keys each frame and, while the right mouse button
 * is held, sends the agent to the point under the cursor. Each key read returns a signed speed and
 * turns the model to face that direction. The animator flag "mo" stays set while either axis gives
 * movement.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerMove : MonoBehaviour
{
    [SerializeField] private float maxSpeed;
    [SerializeField] private float moveSpeed;
    private NavMeshAgent myNavMeshAgent;
    private MeshRenderer myModel;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        myNavMeshAgent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        GetKeyboardMovement();
        GetPositionFromMouse();
    }

    private void GetKeyboardMovement()
    {
        // Set true first and cleared only when neither axis moves.
        anim.SetBool("mo", true);
        float horizontalInput = GetXAxis();
        float verticalInput = GetZAxis();
        if (verticalInput == 0 && horizontalInput == 0){
            anim.SetBool("mo", false);
        }
        // Each axis is clamped on its own, so a diagonal is faster than a straight move; moveSpeed
        // 6 with maxSpeed 4 gives 4 on each axis.
        Vector3 totalMovement = new Vector3(Mathf.Clamp(horizontalInput, -maxSpeed, maxSpeed), 0f, Mathf.Clamp(verticalInput, -maxSpeed, maxSpeed));


        // Multiplying by Time.deltaTime turns the per-axis value into units per second.
        myNavMeshAgent.Move(totalMovement * Time.deltaTime);
    }

    private float GetZAxis()
    {
        // W wins when W and S are both held, and D wins over A in the same way.
        if (Input.GetKey(KeyCode.W))
        {
            // The facing follows the last axis read, so for diagonals the W and S facing overrides
            // D and A.
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
            return moveSpeed;
        } else if (Input.GetKey(KeyCode.S))
        {
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
            return -moveSpeed;
        }

        return 0;
    }

    private float GetXAxis()
    {
        if (Input.GetKey(KeyCode.D))
        {
            transform.eulerAngles = new Vector3(0f, -90f, 0f);
            return moveSpeed;
        } else if (Input.GetKey(KeyCode.A))
        {
            transform.eulerAngles = new Vector3(0f, 90f, 0f);
            return -moveSpeed;
        }

        return 0;
    }

    private void GetPositionFromMouse()
    {
        if (Input.GetMouseButton(1))
        {
            // Only hits within 100 units set a destination.
            if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100.0f))
            {
                myNavMeshAgent.destination = hit.point;
            }
        }
    }
}
