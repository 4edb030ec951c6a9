using UnityEngine;

public class ammo_refill : MonoBehaviour
{

    public int wepp_id;
    public GameObject res_manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider tagged "Player" entering the trigger resets this weapon's ammo to its starting
    /// amount; the pickup itself is never consumed here.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player"){
            res_manager.GetComponent<ResourceKeeperScript>().refill_ammo(wepp_id);
        } 
    }
}
