using UnityEngine;

/// <summary>
/// Coins kept in PlayerPrefs, so they last across scene loads and runs of the game.
/// </summary>
public class PlayerWallet : MonoBehaviour
{
    private const string COINS = "Coins";

    public int coinsCollected;

    private void Awake()
    {
        coinsCollected = PlayerPrefs.GetInt(COINS, 0);
    }

    public void AddCoins(int amount)
    {
        coinsCollected += amount;
        SaveData();
    }

    public void RemoveCoins(int amount)
    {
        coinsCollected -= amount;
        SaveData();
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt(COINS, coinsCollected);
        PlayerPrefs.Save();
    }
}
