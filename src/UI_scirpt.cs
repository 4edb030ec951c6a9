/*
 * Draws the ammo display: for weapons 0 to 2 it shows one icon per remaining item in a row, and
 * for weapon 3 it sets a slider. Counts are read from the ResourceKeeperScript on
 * resourse_manager. Every weapon is redrawn in LateUpdate as well as whenever that script calls
 * updateUI. swap_wep_selector replaces the selected-weapon icon with a copy of the chosen weapon's
 * icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_scirpt : MonoBehaviour
{
    public GameObject resourse_manager;
    public GameObject[] icons = new GameObject[4]; 
    private List<GameObject>[] ui_imgs;
    public GameObject selected_wep_indicator;
    public GameObject sock_ing;
	public Slider water_slider;
    // Start is called before the first frame update
    void Start()
    {
        // One list per weapon holds the icons made for it, so the next draw can remove them.
        ui_imgs = new List<GameObject>[resourse_manager.GetComponent<ResourceKeeperScript>().wep_amount];
        for(int wep_id = 0;wep_id < resourse_manager.GetComponent<ResourceKeeperScript>().wep_amount;wep_id++)
        {
            ui_imgs[wep_id] = new List<GameObject>();
        }

        for(int wep_id = 0;wep_id < resourse_manager.GetComponent<ResourceKeeperScript>().wep_amount;wep_id++)
        {
            updateUI(wep_id);
        }

        swap_wep_selector();
    }

    private void LateUpdate() 
    {
        // Full redraw after all Update calls, so counts changed elsewhere show in the same frame.
        for(int wep_id = 0;wep_id < resourse_manager.GetComponent<ResourceKeeperScript>().wep_amount;wep_id++)
        {
            updateUI(wep_id);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateUI(int wep_id)
    {
		int nr_of_assets;
		// Weapon 3 has no icons; its count drives the slider directly.
		if(wep_id == 3)
		{
			nr_of_assets = resourse_manager.GetComponent<ResourceKeeperScript>().inventory[wep_id];
			water_slider.value = nr_of_assets;
			return;
		}
        
        // Icons sit 48 units apart from the prefab's position, so the third icon (i = 2) is 96 to
        // the right.
        float offset = 32f + 16f;
        foreach(GameObject connected_object in ui_imgs[wep_id])
        {
            // Icons left over from the last draw are destroyed first.
            Destroy(connected_object);
        }
        ui_imgs[wep_id].Clear();
        nr_of_assets = resourse_manager.GetComponent<ResourceKeeperScript>().inventory[wep_id];
        for(int i =0; i < nr_of_assets;i++)
        {
			GameObject new_icon = Instantiate(icons[wep_id], gameObject.transform);
			new_icon.transform.position = new Vector3(new_icon.transform.position.x + i * offset, new_icon.transform.position.y, new_icon.transform.position.z);
			ui_imgs[wep_id].Add(new_icon);
        }
    }

    public void swap_wep_selector()
    {
        int selected_wep  = resourse_manager.GetComponent<ResourceKeeperScript>().selected_weapon;
            Destroy(selected_wep_indicator);
        selected_wep_indicator = Instantiate(icons[selected_wep], gameObject.transform);

        // Fixed position in the parent's local space.
        selected_wep_indicator.transform.localPosition = new Vector3(-900f, -480f, 0f);
    }

}
