/*
 * Scales a button's visual up on hover and down on press, easing toward the target size every
 * frame. The pointer handlers only set the target scale, and Update does the motion using unscaled
 * time, so the animation keeps running while the game is paused. An option lets hovers over child
 * objects be ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("Visual")]
    [SerializeField] RectTransform visual; // то, что анимируем
    [SerializeField] float normalScale = 1f;
    [SerializeField] float hoverScale = 1.1f;
    [SerializeField] float pressScale = 0.9f;
    [SerializeField] private float animationSpeed = 10f;

    [Header("Behaviour")]
    [Tooltip("Игнорировать hover, если курсор над дочерней кнопкой")]
    [SerializeField] bool ignoreHoverIfChildHovered = false;

    Vector3 targetScale;
    bool isHovered;

    void Awake()
    {
        // Falls back to this object's own transform; the cast yields null if that transform is not
        // a RectTransform.
        if (visual == null)
            visual = transform as RectTransform;

        targetScale = Vector3.one * normalScale;
    }

    /// <summary>
    /// Each frame the scale moves a fixed fraction of the way to the target: speed 10 at 60 fps
    /// closes about a sixth of the gap per frame.
    /// </summary>
    void Update()
    {
        // Плавная анимация
        visual.localScale = Vector3.Lerp(visual.localScale, targetScale, Time.unscaledDeltaTime * animationSpeed);
    }

    private bool IsHoverBlockedByChild(PointerEventData eventData)
    {
        if (!ignoreHoverIfChildHovered) return false;

        var hovered = eventData.pointerCurrentRaycast.gameObject;
        if (hovered == null) return false;

        // IsChildOf is also true for the object itself, so the first check limits this to real
        // descendants.
        return hovered != gameObject && hovered.transform.IsChildOf(transform);
    }

    // --- Hover ---
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData)) return;
        isHovered = true;
        targetScale = Vector3.one * hoverScale;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(eventData.pointerCurrentRaycast.gameObject != null)
        {
            // Moving onto a child, or back onto this object, does not count as leaving, so the
            // hover size stays.
            if(eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
            {
                return;
            }
        }
        isHovered = false;
        targetScale = Vector3.one * normalScale;
    }

    // --- Click ---
    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData)) return;
        targetScale = Vector3.one * pressScale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsHoverBlockedByChild(eventData)) return;
        // Returns to hover size while the pointer is still over the button, else to normal.
        targetScale = Vector3.one * (isHovered ? hoverScale : normalScale);
    }
}
