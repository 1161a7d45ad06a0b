using UnityEngine;

/// <summary>
/// Drops an enemy's coins where it died and hands them to the wallet.
/// </summary>
public class ParticleCoin : MonoBehaviour
{
    [SerializeField] private PlayerWallet _wallet;

    public void DropCoins(Vector3 position, int amount)
    {
        _wallet.AddCoins(amount);
        print("Coins +" + amount + " at " + position + ", wallet - " + _wallet.coinsCollected);
    }
}
