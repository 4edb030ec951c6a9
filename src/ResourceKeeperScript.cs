/*
 * Keeps ammo counts for four placeable weapons, places the selected one on the grid cell under the
 * player when Fire1 is pressed, and cycles the selection with Jump. Counts start from
 * init_inventory, refill_ammo resets one of them back to its start value, and each change is
 * pushed to UI_scirpt. GetRoundedWordMousePosition gives a grid-snapped mouse point; it places the
 * selector here and weapon scripts use it for aiming.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceKeeperScript : MonoBehaviour
{
    public int wep_amount = 4; 
    public GameObject[] wep_objects = new GameObject[4];
    //ALL AMMO STORAGES
    public int[] inventory;
    //INIT NR OF AMMO
    public int[] init_inventory = {5,5,5,1000};
    // 0 - socks
    // 1 - litterbox
    // 2 - teeth
    // 3 - water
    private bool persp_cam = true;
    public GameObject selector_indicator;
    /// <summary>
    /// Index into both inventory and wep_objects, in the order listed above.
    /// </summary>
    public int selected_weapon = 1;
    public UI_scirpt UI_scirpt;
    public GameObject floor_plane;
    public GameObject player_GO;

    // Start is called before the first frame update
    void Start()
    {
        // init_inventory must hold at least wep_amount entries.
        inventory = new int[wep_amount];
        for(int i =0; i < wep_amount;i++)
        {
            inventory[i] = init_inventory[i]; 
        }

        UI_scirpt = FindObjectOfType<UI_scirpt>();
    }

    // Update is called once per frame
    void Update()
    {
        MoveIndicator();

        if(Input.GetButtonDown("Fire1"))
        {
           place_item(selected_weapon);
        }

        if(Input.GetButtonDown("Jump"))
        {
           SwapWepp();
        }

    }

    void place_item(int item_id)
    {
        if(inventory[item_id] > 0 )
        {
            inventory[item_id]--;
            UI_scirpt.updateUI(item_id);
            GameObject new_item = Instantiate(wep_objects[item_id]);
            // Placed at the player's rounded x and z, at height 1; a player at (2.6, 0, -1.4)
            // places the item at (3, 1, -1).
            Vector3 new_item_pos = new Vector3(Mathf.Round(player_GO.transform.position.x),1f, Mathf.Round(player_GO.transform.position.z));
            new_item.transform.position = new_item_pos;

            // Emptying a weapon moves the selection on.
            if(inventory[item_id] == 0)
            {
                SwapWepp();
            }
        }
    }

    private void MoveIndicator()
    {
        selector_indicator.transform.position = GetRoundedWordMousePosition(0.5f);
    }

    public Vector3 GetRoundedWordMousePosition(float y)
    {
        if (persp_cam) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The floor is taken as the plane y = 0, not as floor_plane.
            Plane plane = new Plane(Vector3.up, new Vector3(0,0,0));

            float distanceToFloorPlane;
            plane.Raycast(ray,out distanceToFloorPlane);
            Vector3 rayPoint = ray.GetPoint(distanceToFloorPlane);
            rayPoint.x = Mathf.Round(rayPoint.x);
            rayPoint.y = y;
            rayPoint.z = Mathf.Round(rayPoint.z);
            return rayPoint;
            
        } else {
            Vector3 mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouse_pos.y = y;
            mouse_pos.x = Mathf.Round(mouse_pos.x);
            mouse_pos.z = Mathf.Round(mouse_pos.z);
            return mouse_pos;
        }
    }

    void SwapWepp()
    {
        // Steps to the next index and wraps 3 back to 0.
        selected_weapon = (selected_weapon + 1) % wep_amount;
        if(inventory[selected_weapon] == 0)
        {
            int all_ammo = 0;
            for(int i =0; i < wep_amount;i++)
            {
                all_ammo += inventory[i];
            }

            // Recurses past empty weapons while any ammo remains; when all are empty, the
            // selection just moves one step.
            if(all_ammo != 0)
            {
                SwapWepp();
            }
        }

        UI_scirpt.swap_wep_selector();
    }

    public void refill_ammo(int wep_id)
    {
        // Sets the count back to its start value rather than adding to it.
        inventory[wep_id] = init_inventory[wep_id];
        UI_scirpt.updateUI(wep_id);
    }

}
