/*
 * Draws a UI line between two skill nodes and redraws it whenever either node raises StateChanged.
 * Initialize binds the endpoints and subscribes to both nodes. Each refresh stretches, centers and
 * rotates this RectTransform so it spans the two nodes' centers inside the parent container, then
 * colors it from the source node's level.
 */
using UnityEngine;
using UnityEngine.UI;
public class NodeConnection : MonoBehaviour
{
    [SerializeField] private RectTransform from;
    [SerializeField] private RectTransform to;
    [SerializeField] private Image lineImage;

    [Header("Colors")]
    [SerializeField] private Color hiddenColor = new Color(1, 1, 1, 0);
    [SerializeField] private Color availableColor = new Color(1, 1, 1, 0.1f);
    [SerializeField] private Color activeColor = Color.white;
    private RectTransform connectionsRoot;
    private void Awake()
    {
        // Awake runs during Instantiate, before Initialize, so the parent container is cached
        // before the first Refresh measures against it.
        connectionsRoot = transform.parent.GetComponent<RectTransform>();
    }
    #region OnDependenceChange

    private void Refresh()
    {
        print("Refresh");
        UpdateLineTransform();
        UpdateColor();
    }
    private void UpdateLineTransform()
    {
        Vector3 worldFrom = from.TransformPoint(from.rect.center);
        Vector3 worldTo = to.TransformPoint(to.rect.center);

        // Passing null as the camera treats positions as screen-space overlay coordinates in both
        // conversions.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            connectionsRoot,
            RectTransformUtility.WorldToScreenPoint(null, worldFrom),
            null,
            out Vector2 localFrom
        );

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            connectionsRoot,
            RectTransformUtility.WorldToScreenPoint(null, worldTo),
            null,
            out Vector2 localTo
        );
        // Example: localFrom (0,0) and localTo (100,100) give a width of about 141.4, a center at
        // (50,50) and a 45-degree rotation.
        Vector2 dir = localTo - localFrom;
        float length = dir.magnitude;
        RectTransform line = transform as RectTransform;
        line.sizeDelta = new Vector2(length, line.sizeDelta.y);
        line.anchoredPosition = localFrom + dir * 0.5f;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        line.rotation = Quaternion.Euler(0f, 0f, angle);
    }
    private void UpdateColor()
    {
        SkillNode skillFrom = from.GetComponent<SkillNode>();

        // Only the source node counts: once the parent node has at least one level the line is
        // fully shown, and otherwise it is transparent.
        if (skillFrom._info.currentLevel > 0)
        {
            lineImage.color = activeColor;
        }
        else
        {
            lineImage.color = hiddenColor;
        }
    }
    #endregion
    public void Initialize(SkillNode fromNode, SkillNode toNode)
    {
        from = fromNode.GetComponent<RectTransform>();
        to = toNode.GetComponent<RectTransform>();

        from.gameObject.GetComponent<SkillNode>().StateChanged += Refresh;
        to.gameObject.GetComponent<SkillNode>().StateChanged += Refresh;
        Refresh();
    }
}
