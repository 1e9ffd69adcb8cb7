/*
 * Spawns random obstacle prefabs under its parent on a timer that speeds up over time. It passes
 * the current speed factor to falling or moving obstacles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    System.Random rnd = new System.Random();

    public List<GameObject> PossibleObstacles = new List<GameObject>();

    public float ObstaclesPerSecond = 0.4f;

    private float TimeOfNextSpawn;
    private float CurrentSpeedFactor = 1;
    // Start is called before the first frame update
    void Start()
    {
        SpawnObstacle();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= TimeOfNextSpawn)
        {
            SpawnObstacle();
        }
        // The rate grows by 0.005 per second, from 0.4 to 0.7 after a minute. The spawn interval
        // shrinks from 2.5 to about 1.43 seconds, and the speed factor rises from 6 to 10.5.
        ObstaclesPerSecond += 0.005f * Time.deltaTime;
        CurrentSpeedFactor = ObstaclesPerSecond * 15;
    }

    private void SpawnObstacle()
    {
        int s = rnd.Next(PossibleObstacles.Count);
        GameObject o = Instantiate(PossibleObstacles[s]);

        o.transform.parent = transform.parent;

        if (o.GetComponent<FallingObstacle>() != null)
        {
            // Set right after Instantiate, before the obstacle's Start, which reads it.
            o.GetComponent<FallingObstacle>().SpeedFactor = CurrentSpeedFactor;
        }
        else if (o.GetComponent<MovingObstacleSpawner>() != null)
        {
            o.GetComponent<MovingObstacleSpawner>().SpeedFactor = CurrentSpeedFactor;
        }

        // The next spawn follows after the reciprocal of the current rate.
        TimeOfNextSpawn = Time.time + (1 / ObstaclesPerSecond);
    }
}
