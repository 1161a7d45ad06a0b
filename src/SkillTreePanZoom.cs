/*
 * Pans a content RectTransform by dragging and zooms it uniformly with the scroll wheel, keeping
 * its scale between minZoom and maxZoom.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class SkillTreePanZoom : MonoBehaviour, IDragHandler, IScrollHandler
{


    [Header("Pan")]
    [SerializeField] private float panSpeed = 1f;

    [Header("Zoom")]
    [SerializeField] private float zoomSpeed = 0.1f;
    [SerializeField] private float minZoom = 0.5f;
    [SerializeField] private float maxZoom = 2.5f;

    [Header("References")]
    [SerializeField] private RectTransform content;

    private Vector2 lastDragPosition;

    public void OnDrag(PointerEventData eventData)
    {
        content.anchoredPosition += eventData.delta * panSpeed;
    }
    public void OnScroll(PointerEventData eventData)
    {
        float scrollDelta = eventData.scrollDelta.y;

        if (scrollDelta == 0f)
            return;

        // Only the x scale is read, and all three axes are set together, so the scale stays
        // uniform.
        float currentScale = content.localScale.x;
        // Example: at scale 1, a scroll of 1 with zoomSpeed 0.1 gives 1.1; from 2.45 the result
        // clamps to 2.5.
        float newScale = Mathf.Clamp(
            currentScale + scrollDelta * zoomSpeed,
            minZoom,
            maxZoom
        );

        content.localScale = Vector3.one * newScale;
    }
}
