/*
 * Hides the information popup when this object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Overlay : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private InformationPanelUI popup;

    public void OnPointerClick(PointerEventData eventData)
    {
        popup.Hide();
    }
}
