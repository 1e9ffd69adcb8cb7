/*
 * Handles what happens when an obstacle's trigger touches a unit. For a captured chain member, it
 * asks PlayerController to remove it, and a shield that blocks the hit destroys the obstacle
 * instead. For a free unit, a ProtectsAgainstHit charge absorbs the hit, and with no charge left
 * the unit is deactivated.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CanKillPlayer : MonoBehaviour
{
    private PlayerController playerController;
    private PlayerSpawner playerSpawner;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //A player that's captured
        if(collision.gameObject.layer == LayerMask.NameToLayer("CapturedPlayer"))
        {
            if (enabled)
            {
                // RemovePlayer returns false only when a knight in the chain used up a charge, so
                // the obstacle is destroyed rather than the member.
                if (!playerController.RemovePlayer(collision.gameObject))
                {
                    BlockHit(collision);
                }
            }
            
        }
        //An uncaptured player
        if(collision.gameObject.layer == LayerMask.NameToLayer("UncapturedPlayer"))
        {
            if(collision.TryGetComponent(out ProtectsAgainstHit unit))
            {
                unit.NumberLeft--;
                // The count is lowered before the test. With the default of 1 the first hit leaves
                // 0 and is blocked; the next one leaves -1 and removes the unit.
                if(unit.NumberLeft >= 0)
                {
                    // Hides the sprite at child index 11 of the unit's nested child. It is hidden
                    // the same way when TryToBlock uses a knight's charge.
                    collision.transform.GetChild(0).GetChild(0).GetChild(11).GetComponent<SpriteRenderer>().enabled = false;
                    BlockHit(collision);
                }
                else
                {
                    collision.gameObject.SetActive(false);
                }
            }
            else
            {
                collision.gameObject.SetActive(false);
            }                     
        }   
    }

    /// <summary>
    /// Disables and destroys this obstacle after a block. It also lowers the Blade or Boulder
    /// loop-sound count that ObstacleMovement raised, so that loop can stop.
    /// </summary>
    private void BlockHit(Collider2D collision)
    {
        MusicController.Instance.PlaySound(10);
        this.enabled = false;
        gameObject.SetActive(false);
        if (this.gameObject.transform.parent.name.Contains("Blade"))
        {
            MusicController.Instance.PlayLoopSound(12, 0, false);
            MusicController.Instance.PlaySound(13);
        }
        else if (this.gameObject.transform.parent.name.Contains("Boulder"))
        {
            MusicController.Instance.PlayLoopSound(1, 1, false);
            MusicController.Instance.PlaySound(2);
        }
        Destroy(gameObject);
    }

    private void Awake()
    {
        playerController = FindObjectOfType<PlayerController>();
        playerSpawner = FindObjectOfType<PlayerSpawner>();
    }
}
