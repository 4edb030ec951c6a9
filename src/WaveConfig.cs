/*
 * Spawns a random enemy prefab as a child of the spawn point at start, then again every
 * timeBetweenSpawns seconds counted from the last spawn. When timeBetweenSpawns is zero or below,
 * one spawns each frame.
 */
using UnityEngine;

public class WaveConfig : MonoBehaviour
{
    [SerializeField] private GameObject enemySpawnPoint;
    [SerializeField] private GameObject[] enemyTypes;
    [SerializeField] private float timeBetweenSpawns;
    [SerializeField] private float lastSpawnTime;
    // Start is called before the first frame update
    void Start()
    {
        SpawnEnemy();
    }

    // Update is called once per frame
    void Update()
    {
        CheckTimer();
    }

    private void CheckTimer()
    {
        if(Time.time - lastSpawnTime >= timeBetweenSpawns)
        {
            SpawnEnemy();
        }
    }

    private void SpawnEnemy()
    {
        Instantiate(enemyTypes[Random.Range(0, enemyTypes.Length)], enemySpawnPoint.transform);
        lastSpawnTime = Time.time;
    }
}
