/*
 * Adds each uncaptured player unit that enters this trigger to the chain held by the
 * PlayerController.
 */
using UnityEngine;

public class CanCapturePlayers : MonoBehaviour
{
    private PlayerController playerController;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("UncapturedPlayer"))
        {
            playerController.AddPlayer(collision.gameObject);
        }
    }

    private void Awake()
    {
        // The controller is found by a fixed path: the first child of this object's grandparent.
        playerController = transform.parent.parent.GetChild(0).GetComponent<PlayerController>();
    }
}
