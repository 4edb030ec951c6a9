using UnityEngine;

public class DestinationsBarScript : MonoBehaviour
{
    /// <summary>
    /// Cached in Start and not yet read anywhere in this class.
    /// </summary>
    Camera mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
