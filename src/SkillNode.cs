using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A node of the skill tree: clicking selects it, OnNodeClick buys one level of its upgrade.
/// </summary>
public class SkillNode : MonoBehaviour, IPointerClickHandler
{
    public static event Action<SkillNode> OnNodeSelected;
    public event Action StateChanged;

    public SkillNode parentNode;
    public NodeInfo _info;

    [SerializeField] private PlayerWallet _wallet;
    [SerializeField] private PlayerUpgradeHandler _upgradeHandler;

    public void OnPointerClick(PointerEventData eventData)
    {
        OnNodeSelected?.Invoke(this);
    }

    public void OnNodeClick()
    {
        if (_info.currentLevel >= _info.maxLevel || _wallet.coinsCollected < _info.currentPrice) return;

        _wallet.RemoveCoins(_info.currentPrice);
        _info.currentLevel++;
        // Each level costs the base price once more.
        _info.currentPrice = _info.basePrice * (_info.currentLevel + 1);
        _upgradeHandler.AddUpgrade(_info.upgradeEffect, _info.maxLevel);
        StateChanged?.Invoke();
    }
}
