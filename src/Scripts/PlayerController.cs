/*
 * Keeps the player chain: Players[0] is steered by input and every later member follows the one
 * before it. CanCapturePlayers triggers add units through AddPlayer. CanKillPlayer calls
 * RemovePlayer, which first lets any knight in the chain spend a charge to block the hit. When the
 * list is empty the game ends: the game-over canvas opens and the score is recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float Speed = 8f;

    public GameOverCanvas GC;
    public PlayerSpawner PS;

    [Range(0, 1)]
    public float FollowSpeed = 0.7f;

    public float Spacing = 2f;

    System.Random rnd = new System.Random();

    public List<GameObject> Players;
    List<ProtectsAgainstHit> knights = new List<ProtectsAgainstHit>();
    // Start is called before the first frame update
    void Start()
    {
        // Places the leader at a random point in the lower-left 90 percent of the screen.
        Vector2 pos = Camera.main.ScreenToWorldPoint(new Vector3((0.9f * rnd.Next(0, Screen.width)), (0.9f * rnd.Next(0, Screen.height)), 0));
        Players[0].transform.position = pos;
        // The second member's current position is treated as an offset from the leader, so Players
        // must start with at least two entries.
        Players[1].transform.position = pos + (Vector2)Players[1].transform.position;
        
        // The score timer starts with the scene's first chain.
        ScoreController.Instance.StartTimer();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(Players.Count > 0)
        {
            Vector2 move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized;
            // The step is Speed units per physics tick, not scaled by time, so the speed depends
            // on the fixed timestep.
            Players[0].transform.position += (Vector3)move * Speed;
            MoveOtherPlayers();
            KeepPlayersInBound();
        }
        else
        {
            // Disabling stops FixedUpdate, so the game-over steps run only once.
            enabled = false;
            MusicController.Instance.PlaySound(9);
            GC.OpenGameOverCanvas(true);
            ScoreController.Instance.StopTimeAndUpdateScore();
        }
    }

    private void KeepPlayersInBound()
    {
        for (int i = 0; i < Players.Count; i++)
        {
            Transform T = Players[i].transform;
            // Keeps every member within x -8.25 to 8.25 and y -4.25 to 4.25, in world units.
            T.position = new Vector2(Mathf.Clamp(T.position.x, -8.25f, 8.25f), Mathf.Clamp(T.position.y, -4.25f, 4.25f));
        }
    }

    private void MoveOtherPlayers()
    {
        for(int i = 1; i < Players.Count; i++)
        {
            Transform ThisT = Players[i].transform;
            Transform T = Players[i - 1].transform;
            Vector3 offset = ThisT.position - T.position;
            // The follow point is Spacing units from the member ahead, on the side where this
            // member now is. A FollowSpeed of 0.7 covers 70 percent of the gap each tick.
            Vector3 followV3 = T.position + offset.normalized * Spacing;
            ThisT.position = Vector3.Lerp(ThisT.position, followV3, FollowSpeed);
        }
    }

    public void AddPlayer(GameObject player)
    {
        for (int i = 0; i < Players.Count; i++)
        {
            // Shifts the first child of each existing member 1 unit down on z before the new unit
            // joins.
            Players[i].transform.GetChild(0).position -= new Vector3(0, 0, 1);
        }
        Players.Add(player);
        MusicController.Instance.PlaySound(11);
        player.layer = LayerMask.NameToLayer("CapturedPlayer");
        // The new member loses its physics body and gets its own CanCapturePlayers, so it can
        // recruit units too.
        Destroy(player.GetComponent<Rigidbody2D>());
        player.AddComponent<CanCapturePlayers>();
        player.transform.SetParent(transform);
        if(player.TryGetComponent(out ProtectsAgainstHit k))
        {
            knights.Add(k);
        }
        if(player.TryGetComponent(out IncreasesSpeedOnCapture s))
        {
            Speed += s.Value;
        }
        ScoreController.Instance.IncreaseRecruitedScore();
        ScoreController.Instance.UpdateGreatestChain(Players.Count);
    }

    /// <summary>
    /// Returns true when the member was removed or was not in the chain, and false when a knight's
    /// charge absorbed the hit. CanKillPlayer destroys the obstacle on false.
    /// </summary>
    public bool RemovePlayer(GameObject player)
    {
        if (Players.Contains(player))
        {
            // Every hit on a chain member shakes the camera, blocked or not.
            CameraShake.Instance.StartCoroutine(CameraShake.Instance.Shake(0.5f, 5f));
            if (!TryToBlock())
            {
                Players.Remove(player);
                player.SetActive(false);
                if (player.TryGetComponent(out ProtectsAgainstHit k))
                {
                    if (knights.Contains(k))
                    {
                        knights.Remove(k);
                    }
                }
                if (player.TryGetComponent(out IncreasesSpeedOnCapture s))
                {
                    Speed -= s.Value;
                }
                
                // Plays one of the sound effects 3 to 8; the upper bound of Next is exclusive.
                MusicController.Instance.PlaySound(rnd.Next(3, 9));
                return true;
            }
            else
            {
                return false;
            }
        }
        else return true;
    }

    /// <summary>
    /// Spends a charge from the first knight in the list that still has one. With charges of 0, 1
    /// and 2, the second knight drops to 0 and the third is not touched.
    /// </summary>
    private bool TryToBlock()
    {
        int sum = 0;
        for(int i = 0; i < knights.Count; i++)
        {
            sum += knights[i].NumberLeft;  
        }

        if (sum > 0)
        {
            for(int i = 0; i < knights.Count; i++)
            {
                if (knights[i].NumberLeft > 0)
                {
                    knights[i].NumberLeft--;
                    knights[i].transform.GetChild(0).GetChild(0).GetChild(11).GetComponent<SpriteRenderer>().enabled = false;
                    return true;
                }
            }
        }

        return false;
    }
}
