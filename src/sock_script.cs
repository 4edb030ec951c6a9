using UnityEngine;

/// <summary>
/// The sock removes itself after 3 seconds; gas_cloud is not spawned here.
/// </summary>
public class sock_script : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject gas_cloud;
    private float existance_timer = 0f;
    private float existace_limit = 3f;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        existance_timer += Time.deltaTime; 
        if (existance_timer >= existace_limit)
        {
            Destroy(gameObject);
        } 
    }
}
