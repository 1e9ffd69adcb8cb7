/*
 * Every five seconds, spawns a random recruitable unit under its parent at a random point in the
 * central 90 percent of the screen. It also spawns one when the scene starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    System.Random rnd = new System.Random();

    private Vector2Int BoxSize;

    private float SpawnTime = 5;
    public List<GameObject> PossiblePlayers = new List<GameObject>();

    private float TimeToNextSpawn;
    private void Awake()
    {
        TimeToNextSpawn = SpawnTime;
        // The box covers 90 percent of each screen side and is centred in SpawnPlayer.
        BoxSize = new Vector2Int((int)(0.9f * Screen.width), (int)(0.9f * Screen.height));
        
    }
    // Start is called before the first frame update
    void Start()
    {
        SpawnPlayer();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= TimeToNextSpawn)
        {
            SpawnPlayer();
        }
    }

    public void SpawnPlayer()
    {
        TimeToNextSpawn = SpawnTime + Time.time;
        int s = rnd.Next(PossiblePlayers.Count);
        GameObject o = Instantiate(PossiblePlayers[s]);
        o.transform.parent = transform.parent;

        // On a 1000-pixel-wide screen BoxSize.x is 900, so x is 500 + (0..899 - 450), which gives
        // 50 to 949 pixels.
        Vector2 screenPos = new Vector2(Screen.width / 2f + (rnd.Next(BoxSize.x) - BoxSize.x / 2f), Screen.height / 2f + (rnd.Next(BoxSize.y) - BoxSize.y / 2f));
        
        o.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 10));
    }
}
