/*
 * Shop entry data: display text, price, icon, the upgrade effect it grants and its level cap.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewShopItem", menuName = "Shop/Shop Item")]
public class ShopItemSO : ScriptableObject
{
    public string itemName;
    public string description;
    public int price;
    public Sprite icon;

    public UpgradeEffect upgradeEffect;
    public int maxLevel = 3;
}
