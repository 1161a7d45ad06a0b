/*
 * Shows a popup with a skill node's name, level, description and price above that node whenever a
 * SkillNode raises the static selection event, and hides it on request. Visibility is switched
 * through a CanvasGroup rather than by deactivating the object. The last shown node is kept so a
 * purchase can act on it and then redraw the popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InformationPanelUI : MonoBehaviour
{
    [Header("Layout")]
    [SerializeField] private RectTransform popupTransform;
    [SerializeField] private Vector2 offset = new Vector2(0, 100);

    [Header("Content")]
    [SerializeField] private RectTransform contentRoot;

    [Header("Texts")]
    [SerializeField] private TMP_Text effectName;
    [SerializeField] private TMP_Text effectDescription;
    [SerializeField] private TMP_Text effectCost;

    [Header("Canvas")]
    [SerializeField] private RectTransform canvasRect; // сам Canvas
    [SerializeField] private CanvasGroup canvasGroup;

    private SkillNode currentNode;
    private void Awake()
    {
        // Starting invisible with raycasts off keeps the hidden panel from catching clicks meant
        // for the nodes beneath it.
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;   // важно
        canvasGroup.interactable = false;     // тоже
    }
    /// <summary>
    /// The static event is subscribed only while enabled and removed in OnDisable, so a disabled or
    /// destroyed panel gets no calls.
    /// </summary>
    private void OnEnable()
    {
        SkillNode.OnNodeSelected += Show;
    }
    private void OnDisable()
    {
        SkillNode.OnNodeSelected -= Show;
    }
    private void Show(SkillNode node)
    {
        print("SHOWING!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        NodeInfo info = node._info;
        currentNode = node;
        // For level 1 of 3 the title reads "Name 1/3".
        effectName.text = $"{info.itemName} {info.currentLevel}/{info.maxLevel}";
        effectDescription.text = info.description;
        effectCost.text = info.currentPrice.ToString();

        SetPositionAboveNode(node.GetComponent<RectTransform>());

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        print("HIDING!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// Needs an earlier Show so that currentNode is set; Show runs again afterward so the texts
    /// reflect the level and price after the click.
    /// </summary>
    public void TryToPurchase()
    {
        currentNode.OnNodeClick();
        Show(currentNode);
    }

    private void SetPositionAboveNode(RectTransform nodeRect)
    {
        Vector3 worldPos = nodeRect.position;

        // переводим в локальные координаты UI
        Vector3 localPos = contentRoot.InverseTransformPoint(worldPos);

        // With the default offset of (0, 100), the popup sits 100 units above the node's point in
        // contentRoot space.
        popupTransform.anchoredPosition = (Vector2)localPos + offset;
    }
}
