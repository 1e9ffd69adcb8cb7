/*
 * Spawns a falling meteor at a random screen point with a warning marker, waits, then moves the
 * meteor from a fixed start point onto that point. On arrival it shows the crater, plays an impact
 * sound and destroys itself later. SpeedFactor, set by ObstacleSpawner before Start runs, shortens
 * both waits and raises the speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingObstacle : MonoBehaviour
{
    

    public float DisappearTime = 3f;
    public float SpeedFactor;
    public GameObject ChildObject;
    public float TimeToAppear;
    GameObject Exclam;
    Vector2Int BoxSize;
    System.Random rnd = new System.Random();

    private float Speed = 2;
    public GameObject Crater;
    public GameObject Meteor;
    private bool IsMoving;
    private Vector2 Pos;

    // Start is called before the first frame update
    void Start()
    {
        // The times are divided by SpeedFactor and the speed multiplied by it: a factor of 2
        // halves the warning and disappear times and doubles the speed.
        TimeToAppear = ((1 / SpeedFactor) * TimeToAppear);
        DisappearTime = ((1 / SpeedFactor) * DisappearTime);
        Speed = SpeedFactor * Speed;
        BoxSize = new Vector2Int(Screen.width, Screen.height);
        // Picks a random pixel on screen at a depth of 10 units in front of the camera as the
        // landing point.
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(rnd.Next(BoxSize.x), rnd.Next(BoxSize.y), 10));
        Exclam = Instantiate(Resources.Load("Prefabs/ExclamationMark")) as GameObject;
        Exclam.transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsMoving)
        {
            // Snaps to the target within 0.2 units and starts Appear. The move below then uses a
            // zero direction, so nothing moves further.
            if ((Pos - (Vector2)transform.position).magnitude < 0.2f)
            {
                transform.position = Pos;
                StartCoroutine(Appear());
            }
            Vector3 dir = (Pos - (Vector2)transform.position).normalized;
            transform.position += (dir * Speed * Time.deltaTime);
        }
        else if(TimeToAppear >= 0)
        {
            TimeToAppear -= Time.deltaTime;
        }
        else
        {
            Destroy(Exclam);
            ChildObject.SetActive(true);
            IsMoving = true;
            // Stores the landing point before moving the meteor to its start point, which it then
            // travels from toward Pos.
            Pos = transform.position;
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.width / 2f, 10));
        }    
    }
    IEnumerator Appear()
    {
        // Disabling the component stops Update, so Appear runs only once.
        enabled = false;
        EnableCrater();

        MusicController.Instance.PlaySound(17);

        yield return new WaitForSeconds(DisappearTime);
        Destroy(gameObject);
    }

        private void EnableCrater()
        {
            Crater.SetActive(true);
            Meteor.SetActive(false);
        }

        /// <summary>
        /// Stops the pending destroy and other coroutines when the object goes away.
        /// </summary>
        void OnDestroy()
        {
            StopAllCoroutines();
        }
    
    
}
