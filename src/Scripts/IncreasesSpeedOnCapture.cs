/*
 * Marks a unit whose capture adds Value to the chain's movement speed.
 */
using UnityEngine;

public class IncreasesSpeedOnCapture : MonoBehaviour
{
    public float Value = 0.1f;
}
