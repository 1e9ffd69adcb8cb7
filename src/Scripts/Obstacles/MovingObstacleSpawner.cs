/*
 * Places an obstacle's child just outside a random screen edge, aims it across the screen and
 * activates it. It scales the child's ObstacleMovement speed by SpeedFactor.
 */
using UnityEngine;

public class MovingObstacleSpawner : MonoBehaviour
{
    public GameObject SpearObject;
    public GameObject Child;
    public float SpeedFactor;
    Vector2Int BoxSize;
    System.Random rnd = new System.Random();
    float BoxOffset = 800;

    private void Awake()
    {
        BoxSize = new Vector2Int(Screen.width, Screen.height);
    }
    // Start is called before the first frame update
    void Start()
    {
        // r picks the edge: 0 is top, 1 bottom, 2 right and 3 left. dir points from the screen
        // centre toward that edge.
        int r = rnd.Next(4);
        Vector2 dir = new Vector2(0, 1);
        switch (r)
        {
            case 1:
                dir = new Vector2(0, -1);
                break;
            case 2:
                dir = new Vector2(1, 0);
                break;
            case 3:
                dir = new Vector2(-1, 0);
                break;
        }

        float Pos;
        if (r < 2)
        {
            Pos = rnd.Next(BoxSize.x);
            // For r 0 on a 1080-pixel-high screen, y is 540 + (540 + 800) * 1 = 1880, which is 800
            // pixels above the top edge.
            Child.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Pos, (BoxSize.y / 2) + ((BoxSize.y / 2) + BoxOffset) * dir.y, 10));
            // The spear gets 180 degrees for the top edge and 360 for the bottom edge.
            if (SpearObject != null) SpearObject.transform.localEulerAngles = new Vector3(0, 0, r * 180 + 180);
        }
        else
        {
            Pos = rnd.Next(BoxSize.y);
            Child.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((BoxSize.x / 2) + ((BoxSize.x / 2) + BoxOffset) * dir.x, Pos, 10));
            if (SpearObject != null) SpearObject.transform.localEulerAngles = new Vector3(0, 0, 180 + dir.x * 90 + 180);
        }


        ObstacleMovement om = Child.GetComponent<ObstacleMovement>();
        om.Speed *= SpeedFactor;
        // The obstacle moves opposite to dir, which carries it from its edge across the screen.
        om.Direction = -dir;

        // Activated last: ObstacleMovement sets its velocity in Awake, so when the child starts
        // inactive, that Awake sees the speed and direction set above.
        Child.SetActive(true);
    }    
}
