/*
 * Marks each click on this object as used in the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopupBlocker : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        eventData.Use();
    }
}
