/*
 * Holds the level's lives and score and builds enemy routes from the entrance and room waypoints.
 * EnemyScript asks it for a route and reports exits through ReduceLives, and defeated enemies add
 * score, which is written to the persistent score keeper's text. When lives reach zero, the scene
 * loader moves on to the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
    [SerializeField] private GameObject[] mainWaypoints;
    [SerializeField] private GameObject[] entrancesWaypoints;
    [SerializeField] private int lives;
    private ScenesLoader loader;
    private KeeperOfScore kos;
    public Slider HPSlider;
    private int score;

    // Start is called before the first frame update
    void Start()
    {
        loader = FindObjectOfType<ScenesLoader>();

        kos = FindObjectOfType<KeeperOfScore>();
        kos.scoreText.text = "Score: " + score.ToString();
    }

    public GameObject[] GetRandomWaypoints(int howManyWaypoints)
    {
        // The result is laid out as entrance, howManyWaypoints rooms, then an entrance again; 3
        // rooms give 5 entries.
        GameObject[] waypoints = new GameObject[howManyWaypoints + 2];

        //Random entrance
        waypoints[0] = GetRandomEntrance();

        for (int i = 1; i < howManyWaypoints+1; i++)
        {
            GameObject selectedWaypoint;

            //Random Room
            do
            {
                selectedWaypoint = mainWaypoints[Random.Range(0, mainWaypoints.Length)];
            } while (selectedWaypoint == waypoints[i - 1]);

           
            waypoints[i] = selectedWaypoint;
        }

        //Random exit
        waypoints[waypoints.Length - 1] = GetRandomEntrance();

        return waypoints;
    }

    private GameObject GetRandomEntrance()
    {
        return entrancesWaypoints[Random.Range(0, entrancesWaypoints.Length)];
    }

    public void AddScore(int scoreToAdd){
        score += scoreToAdd;
        kos.scoreText.text = "Score: " + score.ToString();
    }

    public void ReduceLives()
    {
        lives--;
        HPSlider.value = lives;
        if(lives <= 0)
        {
            loader.LoadNextScene();
        }
    }
}
