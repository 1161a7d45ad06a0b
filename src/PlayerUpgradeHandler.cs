/*
 * Keeps the list of purchased upgrade effects, where each repeated entry counts as one more level.
 * HeroStats is rebuilt by resetting to base and applying every entry in order. Purchases are
 * stored in PlayerPrefs as effect names joined by semicolons and are resolved back to effects
 * through the shop item list on load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerUpgradeHandler : MonoBehaviour
{
    [SerializeField] private HeroStats _stats;

    [Header("Data")]
    public List<ShopItemSO> allAvailableInGame;

    [SerializeField] private List<UpgradeEffect> _purchasedUpgrades = new List<UpgradeEffect>();

    void Start()
    {
        _stats.ResetStats();
        LoadUpgrades();
    }
    public int GetUpgradeLevel(UpgradeEffect effect)
    {
        if (effect == null) return 0;
        // Matching is by asset name, so distinct effect assets that share a name count toward the
        // same level.
        return _purchasedUpgrades.Count(u => u.name == effect.name);
    }
    public void AddUpgrade(UpgradeEffect newUpgrade, int maxLevel)
    {
        if (GetUpgradeLevel(newUpgrade) >= maxLevel)
            return;

        _purchasedUpgrades.Add(newUpgrade);
        RecalculateStats();
        SaveUpgrades();
    }
    public void RecalculateStats()
    {
        _stats.ResetStats();
        // Order matters: with base damage 5, applying +5 and then ×2 gives 20, while ×2 and then
        // +5 gives 15.
        foreach (var upgrade in _purchasedUpgrades)
        {
            upgrade.Apply(_stats);
        }
    }
    public void SaveUpgrades()
    {
        string savedData = string.Join(";", _purchasedUpgrades.Select(u => u.name));

        PlayerPrefs.SetString("PermanentUpgrades", savedData);
        PlayerPrefs.Save();
    }
    public void LoadUpgrades()
    {
        string savedData = PlayerPrefs.GetString("PermanentUpgrades", "");
        // With nothing saved, the current list is left as it is and the stats keep the values set
        // in Start.
        if (string.IsNullOrEmpty(savedData))
            return;

        string[] savedNamesArray = savedData.Split(';');
        _purchasedUpgrades.Clear();

        foreach (var upgradeName in savedNamesArray)
        {
            // Ищем в нашей базе ShopItemSO, у которого имя upgradeEffect совпадает с тем, что в сейве
            ShopItemSO found = allAvailableInGame.Find(x => x.upgradeEffect.name == upgradeName);

            // Saved names that match no shop item are skipped.
            if (found != null)
            {
                _purchasedUpgrades.Add(found.upgradeEffect);
            }
        }

        RecalculateStats();
    }
}
