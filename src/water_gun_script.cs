/*
 * Sprays water from the player while Fire1 is held. Each frame it follows the player, spends one
 * unit of weapon 3's ammo, refreshes the UI and turns the beam toward the snapped mouse point.
 * Releasing Fire1 or running out of ammo destroys both the beam and this object.
 */
using UnityEngine;

public class water_gun_script : MonoBehaviour
{
    public ResourceKeeperScript gm_script;
    public GameObject playerGO;
    public GameObject water_beam_prefab;
    public GameObject resourse_manager;
    private bool aiming = true;
    private GameObject water_beam_object;
    public UI_scirpt UI_scirpt;
    // Start is called before the first frame update
    void Start()
    {
        gm_script = FindObjectOfType<ResourceKeeperScript>();
        water_beam_object = Instantiate(water_beam_prefab, gameObject.transform);
        UI_scirpt = FindObjectOfType<UI_scirpt>();
		playerGO = FindObjectOfType<PlayerMove>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
		gameObject.transform.position = playerGO.transform.position;
		
		// Ammo drains per frame, not per second, so a higher frame rate spends it faster.
		gm_script.inventory[3] -= 1;
		UI_scirpt.updateUI(3);

		water_beam_object.transform.LookAt(gm_script.GetRoundedWordMousePosition(1f));
		water_beam_object.transform.eulerAngles = new Vector3(90f, water_beam_object.transform.eulerAngles.y, water_beam_object.transform.eulerAngles.z);

		if(Input.GetButtonUp("Fire1"))
		{
			kill();
		}
		if(gm_script.inventory[3] <= 0)
		{
			kill();
		}
    }

	private void kill()
	{
		Destroy(water_beam_object);
		Destroy(gameObject);
	}
}
