/*
 * Counts three seconds while showing progress on a slider from 0 to 100, then spawns the explosion
 * prefab at its position and removes itself. Any enemy tagged Dog that enters its trigger is
 * taunted toward the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class litterbox_script : MonoBehaviour
{
    private float explode_timer = 0f;
    private float explode_time_amount = 3f;
    public GameObject explosion;
    public Slider explosion_slider;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        explode_timer += Time.deltaTime;
        // At 1.5 s the slider reads 50.
        explosion_slider.value = 100 * (explode_timer/explode_time_amount);

        if (explode_timer >= explode_time_amount)
        {
            kaboom();
        }
            
    }

    void kaboom(){
        Instantiate(explosion,this.gameObject.transform.position,Quaternion.identity);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Dog")
        {
            other.GetComponent<EnemyScript>().GetTaunted(this.gameObject.transform.position);
        }
    }
}
