/*
 * Checks game rules by starting a run from a fresh prefs file, driving it with scripted commands
 * such as scene, wait, click and hit, and then reading live objects, components, console output or
 * saved prefs. Each test calls Begin before touching session.Stats or any scene object, because
 * Begin replaces the shared session. Tests that compare two setups call Begin twice.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Play
{
    /// <summary>
    /// Lists each enemy alive after 2.1 seconds as its prefab name followed by its HP, such as
    /// "Enemy7", in Host.Live order.
    /// </summary>
    private string Wave(float bonus)
    {
        Begin();
        // Set after Begin, because Begin creates the session this changes, and before scene Game
        // loads.
        session.Stats.baseBonusDifficulty = bonus;
        Do("scene Game", "wait 2.1");
        return string.Join(" ", Host.Live.Where(o => o.CompareTag("Enemy"))
            .Select(o => o.name.Replace("(Clone)", "") + o.GetComponent<EnemyHealth>().GetHP()));
    }

    [Fact]
    public void WavesFollowTheDifficultyTables()
    {
        // HP rises with the bonus: plain Enemy has 7 at bonus 4 and 7, 9 and 13 at bonuses 7, 8
        // and 11.
        Assert.Equal("Enemy7 Enemy7 FastEnemy5 FastEnemy5", Wave(4));
        Assert.Equal("Enemy7 FatEnemy16 FatEnemy16", Wave(7));
        Assert.Equal("Enemy9 FastEnemy7 FatEnemy22", Wave(8));
        Assert.Equal("Enemy13 Enemy13 Enemy13 FastEnemy11 FastEnemy11 FastEnemy11 FatEnemy43 FatEnemy43 FatEnemy43", Wave(11));
    }

    [Fact]
    public void LevelIsTheBonusPlusOneForEachThirtySeconds()
    {
        Begin();
        // Bonus 1 plus three whole 30-second steps within 95 seconds gives level 4. Level 5 would
        // need 120 seconds.
        session.Stats.baseBonusDifficulty = 1f;
        session.Stats.baseHealth = 100000f;
        // The finally block restores the real console even if the run throws, so later tests still
        // print normally.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Do("scene Game", "wait 95");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Current difficulty number is - 4", output.ToString());
        Assert.DoesNotContain("Current difficulty number is - 5", output.ToString());
    }

    [Fact]
    public void PurchasesAreRefusedAtTheLevelCapAndWithTooFewCoins()
    {
        // Berserk is already owned, so buying it again is refused and the coins stay at 100. With
        // 1 coin left, Sharp blade is refused too.
        Begin("Coins\t100", "PermanentUpgrades\tBerserk");
        Do("scene Game");
        ShopManager shop = Get<ShopManager>("ShopManager");
        PlayerWallet wallet = Get<PlayerWallet>("Wallet");
        shop.TryPurchaseUpdate(session.Items.Single(i => i.itemName == "Berserk"));
        Assert.Equal(100, wallet.coinsCollected);
        wallet.RemoveCoins(99);
        shop.TryPurchaseUpdate(session.Items.Single(i => i.itemName == "Sharp blade"));
        Assert.Equal(1, wallet.coinsCollected);
        Assert.Equal("Berserk", Saved("PermanentUpgrades"));

        Do("scene Menu", "click HPNode", "click Buy");
        Assert.Equal(0, session.Nodes[1].currentLevel);
        Get<PlayerWallet>("Wallet").AddCoins(100);
        // With node 0 at level 3, Buy on DamageNode is refused, leaving 1 + 100 = 101 coins.
        session.Nodes[0].currentLevel = 3;
        Do("click DamageNode", "click Buy");
        Assert.Equal(101, Get<PlayerWallet>("Wallet").coinsCollected);
        Assert.Equal("Berserk", Saved("PermanentUpgrades"));
    }

    [Fact]
    public void SavedUpgradesLoadByNameAndUnknownNamesAreDropped()
    {
        // The duplicate HP entries count twice, giving Items[1]'s effect level 2, while Bogus is
        // dropped.
        Begin("PermanentUpgrades\tHP;Bogus;HP");
        Do("scene Game");
        Assert.Equal(70f, session.Stats.currentHealth);
        Assert.Equal(2, Get<PlayerUpgradeHandler>("Upgrades").GetUpgradeLevel(session.Items[1].upgradeEffect));
    }

    [Fact]
    public void ShopHidesSpareSlotsAndShowsSoldOutWhenNothingIsLeft()
    {
        // This list leaves only Clone and Gigantism unsold, so two slots show. Once those are
        // owned too, Slot3 shows "sold" and cannot be clicked.
        string owned = "Damage;Damage;Damage;HP;HP;HP;Speed;Speed;Speed;Shield;Shield;Shield;Berserk;Separation";
        Begin("PermanentUpgrades\t" + owned);
        Do("scene Game", "key R", "click OpenShop");
        Assert.NotNull(Find("Slot2"));
        Assert.Null(Find("Slot3"));
        Begin("PermanentUpgrades\t" + owned + ";Clone;Gigantism");
        Do("scene Game", "key R", "click OpenShop");
        Assert.Equal("sold", Get<TMP_Text>("Price").text);
        Assert.False(Get<Button>("Slot3").interactable);
    }

    [Fact]
    public void SpentShieldReturnsToItsOwnPlaceOneRechargeAtATime()
    {
        Begin();
        session.Stats.baseAmountOfShields = 6f;
        session.Stats.baseShieldRecovery = 1f;
        Do("scene Game");
        // With the Spawner inactive, only recharging changes the shield count.
        Find("Spawner").SetActive(false);
        Do("wait 1.1");
        Assert.Equal(1, Host.Live.Count(o => o.name.StartsWith("Shield")));
        Do("wait 6");
        Assert.Equal(6, Host.Live.Count(o => o.name.StartsWith("Shield")));
        foreach (string shield in new[] { "Shield2", "Shield5" }) Find(shield).SetActive(false);
        Get<OwnerHealth>("Owner").DisactivateShield(120f);
        Get<OwnerHealth>("Owner").DisactivateShield(300f);
        // One shield returns per recharge, so there are 5 after 1.1 seconds. After the next
        // recharge both Shield2 and Shield5 are back under their own names.
        Do("wait 1.1");
        Assert.Equal(5, Host.Live.Count(o => o.name.StartsWith("Shield")));
        Do("wait 1.1");
        Assert.NotNull(Find("Shield2"));
        Assert.NotNull(Find("Shield5"));
    }

    [Fact]
    public void NoMiniSwordsForAPlainDeathOrWithoutSeparation()
    {
        Begin("PermanentUpgrades\tSeparation");
        // This run owns Separation and hits with a last argument of 0. The next run hits with 2
        // but owns no Separation. Neither run makes a MiniSword.
        Do("scene Game", "wait 2.2", "hit Enemy(Clone) 5 0", "wait 0.6");
        Assert.Equal(0, Count("MiniSword(Clone)"));
        Begin();
        Do("scene Game", "wait 2.2", "hit Enemy(Clone) 5 2", "wait 0.6");
        Assert.Equal(0, Count("MiniSword(Clone)"));
    }
}
