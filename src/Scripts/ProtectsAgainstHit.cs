/*
 * Counts the hits a knight unit can still absorb.
 */
using UnityEngine;

public class ProtectsAgainstHit : MonoBehaviour
{
    public int NumberLeft = 1;
}
