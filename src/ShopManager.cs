/*
 * Runs the shop: opens and closes its UI and handles a purchase by checking the level cap and
 * coins, charging the wallet, recording the upgrade and redrawing the options.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [SerializeField] private PlayerWallet _wallet;
    [SerializeField] private PlayerUpgradeHandler _playerUpgradeHandler;
    [SerializeField] private GameObject _shopUI;
    [SerializeField] private UpgradeUIController _uiController;

    public void OpenShop()
    {
        
        _shopUI.SetActive(true);
        _uiController.ShowUpgradeOptions();
    }

    public void TryPurchaseUpdate(ShopItemSO item)
    {
        int currentLevel = _playerUpgradeHandler.GetUpgradeLevel(item.upgradeEffect);

        // Example: with maxLevel 3, level 2 passes and the log shows 3/3; at level 3 the item is
        // refused.
        if (currentLevel < item.maxLevel && _wallet.coinsCollected >= item.price)
        {
            _wallet.RemoveCoins(item.price);
            _playerUpgradeHandler.AddUpgrade(item.upgradeEffect, item.maxLevel);
            Debug.Log($"Куплено: {item.itemName}. Уровень: {currentLevel + 1}/{item.maxLevel}");
            _uiController.ShowUpgradeOptions();
        }
        else
        {
            Debug.Log("Недостаточно денег или достигнут лимит!");
        }
    }

    public void CloseShop()
    {
        _shopUI.SetActive(false);
        
        // Time scale is set back to 1 so gameplay runs at normal speed after the shop closes.
        Time.timeScale = 1f;
    }
}
