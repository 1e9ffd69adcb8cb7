/*
 * Moves an obstacle at a constant velocity and handles its screen triggers. On entering the
 * LevelTrigger it places a warning marker where the obstacle will come in. On entering the
 * ExclamationMarkTrigger it removes the marker and starts its Blade or Boulder loop sound or plays
 * the Spear sound. Leaving that trigger releases the loop, and leaving the LevelTrigger destroys
 * the whole obstacle.
 */
using UnityEngine;

public class ObstacleMovement : MonoBehaviour
{
    public Vector2 Direction;
    public float Speed;    
    public Rigidbody2D rb;
    private Vector2 ScreenSize;
    GameObject Exclam;
    private void Awake()
    {
        // The velocity is set only once, so changing Speed or Direction later has no effect.
        rb.velocity = Direction * Speed;
        ScreenSize = new Vector2(Screen.width, Screen.height);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("LevelTrigger"))
        {
            // Gets the screen edge the obstacle comes in from: for Direction (0, -1) this is the
            // top centre, at pixel height ScreenSize.y.
            Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(ScreenSize.x / 2 - Direction.x * ScreenSize.x / 2, ScreenSize.y / 2 - Direction.y * ScreenSize.y / 2, 10));
            Exclam = Instantiate(Resources.Load("Prefabs/ExclamationMark")) as GameObject;
            Exclam.transform.position = screenPos;
            // On the axis across the motion, the weight is 1, so the obstacle's own world
            // coordinate is added there. On the axis of motion the weight is 0, so the edge point
            // stays.
            Exclam.transform.position = new Vector2(Exclam.transform.position.x + (-System.Math.Abs(Direction.x) + 1) * transform.position.x, Exclam.transform.position.y + (-System.Math.Abs(Direction.y) + 1) * transform.position.y);
            // Pushes the marker 1.5 times its own scale along the motion, into the screen.
            Exclam.transform.position += new Vector3(Direction.x * Exclam.transform.localScale.x / 2 * 3, Direction.y * Exclam.transform.localScale.y / 2 * 3, 0);
        }
        else if(collision.CompareTag("ExclamationMarkTrigger"))
        {
            if (transform.parent.name.Contains("Blade"))
            {
                // Raises the loop count on channel 0 for blades or channel 1 for boulders. The
                // releases below and in CanKillPlayer balance these counts.
                MusicController.Instance.PlayLoopSound(12, 0, true);
            }
            else if (transform.parent.name.Contains("Boulder"))
            {
                MusicController.Instance.PlayLoopSound(1, 1, true);
            }
            else if (transform.parent.name.Contains("Spear"))
            {
                MusicController.Instance.PlaySound(0);
            }
            

            Destroy(Exclam);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("LevelTrigger"))
        {
            // Destroys the parent, so the spawner object and all its children go away once the
            // obstacle leaves the level area.
            Destroy(transform.parent.gameObject);
        }
        else if (collision.CompareTag("ExclamationMarkTrigger"))
        {
            if (transform.parent.name.Contains("Blade"))
            {
                MusicController.Instance.PlayLoopSound(12, 0, false);
            }
            else if (transform.parent.name.Contains("Boulder"))
            {
                MusicController.Instance.PlayLoopSound(1, 1, false);
            }
        }
    }
}
