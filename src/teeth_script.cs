/*
 * Lets the player aim a placed teeth projectile with the mouse, then sends it straight along one
 * of four grid directions for five seconds. While aiming, an arrow copy points at the snapped
 * mouse point with its yaw rounded to a multiple of 90 degrees. Releasing Fire1 rounds the
 * object's own yaw the same way, removes the arrow and starts the movement. Hitting a wall turns
 * it around.
 */
using UnityEngine;


public class teeth_script : MonoBehaviour
{
 // Start is called before the first frame update

    public float speed = 3f;
    public ResourceKeeperScript gm_script;
    private float existace_limit = 5f;
    private float existance_timer;
    public GameObject aiming_arrow;
    private GameObject aiming_arrow_gm;
    private bool aiming = true;
    void Start()
    {
        gm_script = FindObjectOfType<ResourceKeeperScript>();
        aiming_arrow_gm = Instantiate(aiming_arrow, gameObject.transform.position, Quaternion.Euler(90f,0f,0f));
    }

    // Update is called once per frame
    void Update()
    {
        if (aiming)
        {
            Vector3 mouse_world_pos = gm_script.GetRoundedWordMousePosition(1f);
            aiming_arrow_gm.transform.LookAt(mouse_world_pos);
            // Rounds yaw to the nearest multiple of 90, so 130 degrees becomes 90 and 140 becomes
            // 180.
            float fixeAngleY = Mathf.Round(aiming_arrow_gm.transform.eulerAngles.y/90) * 90;
            aiming_arrow_gm.transform.eulerAngles = new Vector3(90f,fixeAngleY,aiming_arrow_gm.transform.eulerAngles.z);
            gameObject.transform.LookAt(mouse_world_pos);

            // Aiming ends on the first Fire1 release seen after the object appears.
            if (Input.GetButtonUp("Fire1"))
            {
                decide_orientation(mouse_world_pos);
            }

        } 
        else
        {
            // Moves speed x 0.01 for each 1/60 s, whatever the frame rate.
            gameObject.transform.Translate(new Vector3(0f,0f,speed * 0.01f * Time.deltaTime * 60f));
            // Lifetime only counts after aiming ends.
            existance_timer += Time.deltaTime;
            if (existance_timer >= existace_limit)
            {
                Destroy(gameObject);
            }
        }
        
       
    }

    private void decide_orientation(Vector3 mouse_world_pos)
    {
        aiming = false;

        // Snaps the travel direction to the grid so it matches the arrow that was shown.
        float fixeAngleY = Mathf.Round(gameObject.transform.eulerAngles.y/90) * 90;
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, fixeAngleY, gameObject.transform.eulerAngles.z);

        Destroy(aiming_arrow_gm);
    }

    private void OnTriggerEnter(Collider other) {

        Debug.Log(other.gameObject.tag);
        if (other.gameObject.tag == "wall"){
            // Adds 180 degrees of yaw, which reverses the direction of travel.
            gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x,gameObject.transform.localEulerAngles.y+180,gameObject.transform.localEulerAngles.z);
        }
    }
}
