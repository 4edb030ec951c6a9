using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Kept across scene loads as a single instance; any extra copies destroy themselves in Awake,
/// before any Start can find them.
/// </summary>
public class KeeperOfScore : MonoBehaviour
{
    public int  theScore;
    private int  score;
    public Text scoreText;

    // Awake is called before any Start
   void Awake()
    {
        if (FindObjectsOfType<KeeperOfScore>().Length > 1 )
        {
            // Deactivated first so the duplicate does no more work before Destroy takes effect at
            // the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        scoreText.text = score.ToString();
    }
}
