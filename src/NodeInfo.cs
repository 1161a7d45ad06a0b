/*
 * Describes one skill node: display data, its upgrade effect, its price and its level cap.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewNodeInfo", menuName = "Nodes/Info")]
public class NodeInfo : ScriptableObject
{
    public string itemName;
    public string description;
    public Sprite icon;
    public UpgradeEffect upgradeEffect;

    [Header("Base Values")]
    public int basePrice;

    public int maxLevel = 3;

    [Header("Current Calculated Values")]
    public int currentPrice;
    public int currentLevel;
    /// <summary>
    /// Every enable sets the level back to 0 and the price back to basePrice, so these fields do
    /// not carry progress across reloads of the asset.
    /// </summary>
    private void OnEnable()
    {
        ResetStats();
    }
    public void ResetStats()
    {
        currentPrice = basePrice;
        currentLevel = 0;
    }
}
