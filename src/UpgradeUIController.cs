/*
 * Fills the upgrade shop slots with a random selection of upgrades that are not yet at their max
 * level. The game is paused while the panel is open. Slots are filled once at Start and again on
 * every ShowUpgradeOptions call, and clicks are passed to the ShopManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UpgradeUIController : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private PlayerUpgradeHandler _playerHandler;
    [SerializeField] private ShopManager _shopManager;
    [SerializeField] private GameObject _panel;
    [SerializeField] private PlayerWallet wallet;

    [SerializeField] private List<ShopSlotUI> _spawnedSlots;
    
    private void Start()
    {
        PrepareSlots();
        _panel.SetActive(false);
    }

    private void PrepareSlots()
    {
        List<ShopItemSO> availableItems = _playerHandler.allAvailableInGame
            .Where(item => _playerHandler.GetUpgradeLevel(item.upgradeEffect) < item.maxLevel)
            .ToList();
        
        for (int i = 0; i < availableItems.Count; i++)
        {
            // This is a Fisher–Yates shuffle; the int Range excludes its upper bound, so rnd runs
            // from i to the last index.
            int rnd = Random.Range(i, availableItems.Count);
            
            ShopItemSO temp = availableItems[i];
            availableItems[i] = availableItems[rnd];
            availableItems[rnd] = temp;
        }
        
        for (int i = 0; i < _spawnedSlots.Count; i++)
        {
            ShopSlotUI slot = _spawnedSlots[i];
            
            // Slots are reused between calls, so old listeners are cleared before new ones are
            // added.
            if(slot.TryGetComponent<Button>(out Button btn)) btn.onClick.RemoveAllListeners();

            // Slots up to the item count get an item. With no upgrades left, every slot shows sold
            // out; with fewer items than slots, the extra slots are hidden, so 3 items in 5 slots
            // leave slots 3 and 4 off.
            if(i < availableItems.Count)
            {
                // A fresh local is created on each iteration, so each listener captures its own
                // item.
                ShopItemSO currentItem = availableItems[i];

                slot.gameObject.SetActive(true);
                slot.SetUp(currentItem, _shopManager, wallet);

                if(btn != null)
                {
                    btn.onClick.AddListener(() => OnSlotClicked(currentItem));
                }
            }
            else if(availableItems.Count == 0)
            {
                slot.gameObject.SetActive(true);
                slot.SetSoldOutState();
            }
            else slot.gameObject.SetActive(false);
        }
        
        Debug.Log("Slots Prepared: " + availableItems.Count);
    }

    private void OnSlotClicked(ShopItemSO item)
    {
        _shopManager.TryPurchaseUpdate(item);   
    }

    public void ShowUpgradeOptions()
    {
        _panel.SetActive(true);
        PrepareSlots();
        Time.timeScale = 0;
    }
}
