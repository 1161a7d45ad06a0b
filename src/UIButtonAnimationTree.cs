/*
 * Animates a button's visual scale for hover, press and release. The pointer handlers only choose
 * a target scale, and Update eases the visual toward that target every frame. An option lets hover
 * and press be ignored while the pointer is over a child element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonAnimationTree : MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerDownHandler,
    IPointerUpHandler
{
    [Header("Visual")]
    [SerializeField] private RectTransform visual;

    [SerializeField] private float normalScale = 1f;
    [SerializeField] private float hoverScale = 1.1f;
    [SerializeField] private float pressScale = 0.9f;

    [SerializeField] private float animationSpeed = 10f;

    [Header("Behaviour")]
    [Tooltip("Игнорировать hover, если курсор над дочерней кнопкой")]
    [SerializeField] private bool ignoreHoverIfChildHovered = false;

    /// <summary>
    /// isHovered records whether the pointer is over the button, so that a release can return to
    /// the right scale.
    /// </summary>
    private Vector3 targetScale;
    private bool isHovered;

    private void Awake()
    {
        if (visual == null)
            visual = transform as RectTransform;
        targetScale = Vector3.one * normalScale;
    }

    private void Update()
    {
        // Unscaled time keeps the animation running when Time.timeScale is 0; at 60 fps with speed
        // 10, each frame closes about 17% of the remaining gap.
        visual.localScale = Vector3.Lerp(
            visual.localScale,
            targetScale,
            Time.unscaledDeltaTime * animationSpeed
        );
    }
    private bool IsHoverBlockedByChild(PointerEventData eventData)
    {
        if (!ignoreHoverIfChildHovered)
            return false;

        GameObject current = eventData.pointerCurrentRaycast.gameObject;

        if (current == null)
            return false;

        // курсор над дочерней кнопкой
        return current != gameObject &&
               current.transform.IsChildOf(transform);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData))
            return;

        isHovered = true;
        targetScale = Vector3.one * hoverScale;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // When the pointer moves onto a descendant, the exit is ignored and the hover state stays
        // instead of shrinking back.
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
            { return; }
        }

        isHovered = false;
        targetScale = Vector3.one * normalScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData))
            return;

        targetScale = Vector3.one * pressScale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData))
            return;

        // Release returns to hover scale while the pointer is still over the button, else to normal.
        targetScale = Vector3.one * (isHovered ? hoverScale : normalScale);
    }
}
