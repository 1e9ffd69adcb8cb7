/*
 * On pointer press, plays a random sound index from 3 to 8, since integer Random.Range excludes 9.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TitleButtonSound : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData ped)
    {
        MusicController.Instance.PlaySound(UnityEngine.Random.Range(3, 9));
    }
}
