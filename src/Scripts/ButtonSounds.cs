/*
 * Plays one sound effect when the pointer enters this UI element and another when it is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSounds : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    public void OnPointerEnter(PointerEventData ped)
    {
        MusicController.Instance.PlaySound(16);
    }

    public void OnPointerDown(PointerEventData ped)
    {
        MusicController.Instance.PlaySound(15);
    }
}
