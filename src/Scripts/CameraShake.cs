/*
 * Shakes the attached transform for a set time, with the offset shrinking quadratically toward
 * zero. The static Instance is set in Awake, so a caller can start Shake as a coroutine on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    #region Singleton

    public static CameraShake Instance { get; private set; }
    #endregion

    private void Awake()
    {
        Instance = this;
    }

    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;
        float elapsed = 0f;
        float currentMagnitude = magnitude;
        while (elapsed < duration)
        {
            float x = (Random.value - 0.5f) * currentMagnitude;
            float y = (Random.value - 0.5f) * currentMagnitude;
            transform.localPosition = new Vector3(x, y, originalPos.z);
            elapsed += Time.deltaTime;
            // The remaining fraction is squared, so the shake fades fast at first: at half the
            // duration the magnitude is a quarter of the starting value.
            currentMagnitude = magnitude * ((1 - elapsed / duration) * (1 - elapsed / duration));
            yield return null;
        }
        transform.localPosition = Vector3.zero;
    }
}
