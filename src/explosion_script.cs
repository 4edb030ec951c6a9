/*
 * Grows an explosion from scale 1 to 13 while its color fades from red to yellow over 0.3 seconds,
 * then destroys it.
 */
using UnityEngine;

public class explosion_script : MonoBehaviour
{
    // Start is called before the first frame update

    private float timer;
    private float existance_duration = 0.3f;
    private float size_multiplyer;
    private float max_size_multiplyer = 13f;
   void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // timer/existance_duration runs from 0 to 1, so at 0.15 s the scale is 7.
        size_multiplyer = Mathf.Lerp(1f,max_size_multiplyer,timer/existance_duration);
        gameObject.transform.localScale = Vector3.one * size_multiplyer;
        Color colorGrad = Color.Lerp(Color.red,Color.yellow,timer/existance_duration);
        gameObject.GetComponent<MeshRenderer>().material.color = colorGrad;


        timer+=Time.deltaTime;
        if(timer >= existance_duration)
        {
            Destroy(gameObject);
        }

    }
}
