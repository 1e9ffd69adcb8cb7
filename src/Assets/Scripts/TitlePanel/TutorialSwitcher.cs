/*
 * Spreads tutorial images out by scaling the world point of the screen's bottom-right corner, at
 * depth 10, by each index.
 */
using UnityEngine;

public class TutorialSwitcher : MonoBehaviour
{
    public Transform[] AllImages;

    private void Start()
    {
        for (int i = 0; i < AllImages.Length; i++)
        {
            AllImages[i].position = i * Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10));
        }
    }
}
