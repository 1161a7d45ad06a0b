using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests : Play
{
    [Fact]
    public void InstructionsOpenOnTheFirstLoadAndToggle()
    {
        Begin();
        OwnerHealth.isInstructed = false;
        Do("scene Game");
        Assert.NotNull(Find("Instructions"));
        Assert.Equal(0f, Time.timeScale);
        Do("key Escape");
        Assert.Null(Find("Instructions"));
        Assert.Equal(1f, Time.timeScale);
        Do("key Escape", "click CloseInstructions");
        Assert.Null(Find("Instructions"));
        Assert.Equal(1f, Time.timeScale);
        Do("scene Game");
        Assert.Null(Find("Instructions"));
    }

    [Fact]
    public void WaveSpawnsOnTheCircleAimedAtTheOwner()
    {
        Begin();
        Do("scene Game", "wait 1.9");
        Assert.Equal(0, Count("Enemy(Clone)"));
        Do("wait 0.2");
        GameObject enemy = Host.Live.Single(o => o.CompareTag("Enemy"));
        Vector2 place = enemy.transform.position;
        float angle = (Mathf.Atan2(place.y, place.x) * Mathf.Rad2Deg + 360f) % 360f;
        Assert.InRange(place.magnitude, 4.7f, 5f);
        Assert.False(angle > 60f && angle < 120f || angle > 240f && angle < 300f);
        Assert.Equal("Enemy(Clone)", enemy.name);
        Assert.Equal(5f, enemy.GetComponent<EnemyHealth>().GetHP());
        Assert.True(enemy.GetComponent<EnemyMovement>().enemyTarget == Find("Owner").transform);
    }

    [Fact]
    public void EnemyTouchingTheOwnerDealsItsDamageAndIsRemoved()
    {
        Begin();
        Do("scene Game");
        float hp = 0f;
        Get<OwnerHealth>("Owner").OnHealthChanged += (current, max) => hp = current;
        Do("wait 4.2");
        Assert.Equal(45f, hp);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Owner").color);
        Assert.Equal(1, Count("Enemy(Clone)"));
        Do("wait 0.5");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Owner").color);
    }

    [Fact]
    public void StrikeShowsItsDamageAndAKillDropsACoinAndRemovesTheEnemy()
    {
        Begin();
        Do("scene Game", "wait 2.2", "hit Enemy(Clone) 2 0");
        GameObject enemy = Find("Enemy(Clone)");
        Assert.Equal(3f, enemy.GetComponent<EnemyHealth>().GetHP());
        Assert.Equal("2", Get<TMP_Text>("DamagePopup(Clone)").text);
        Assert.Contains("_Tint " + Color.red, Host.Look());
        int kills = OwnerHealth.killCounter;
        Do("hit Enemy(Clone) 3 0");
        Assert.Equal(1, Get<PlayerWallet>("Wallet").coinsCollected);
        Assert.Equal("Untagged", enemy.tag);
        Assert.True(enemy.GetComponentsInChildren<Animator>()[0].GetBool(EnemyHealth.DEATH));
        Do("wait 0.6");
        Assert.True(enemy == null);
        Assert.Equal(kills + 1, OwnerHealth.killCounter);
    }

    [Fact]
    public void SwordKillWithSeparationSendsFourMiniSwordsThatDamageEnemies()
    {
        Begin("PermanentUpgrades\tSeparation");
        Do("scene Game", "wait 2.2", "hit Enemy(Clone) 5 1", "wait 0.55");
        GameObject[] swords = Host.Live.Where(o => o.name == "MiniSword(Clone)").ToArray();
        Assert.Equal(4, swords.Length);
        Do("wait 1.4");
        GameObject enemy = Host.Live.First(o => o.CompareTag("Enemy"));
        enemy.transform.position = swords[0].transform.position;
        Do("wait 0.02");
        Assert.Equal(0f, enemy.GetComponent<EnemyHealth>().GetHP());
        Do("wait 0.7");
        Assert.Equal(0, Count("MiniSword(Clone)"));
    }

    [Fact]
    public void ShieldTurnsOnAfterItsCooldownOrbitsAndIsSpentOnAnEnemy()
    {
        Begin("PermanentUpgrades\tShield");
        Do("scene Game", "wait 4.4");
        Assert.DoesNotContain(Host.Live, o => o.name.StartsWith("Shield"));
        Do("wait 0.2");
        GameObject shield = Host.Live.Single(o => o.name.StartsWith("Shield"));
        Vector2 before = shield.transform.position;
        Assert.Equal(1.5f, before.magnitude, 3);
        Do("wait 0.2");
        Assert.NotEqual(before, (Vector2)shield.transform.position);
        GameObject enemy = Host.Live.First(o => o.CompareTag("Enemy"));
        enemy.transform.position = shield.transform.position;
        Do("wait 0.02");
        Assert.Null(Find(shield.name));
        Assert.Equal(0f, enemy.GetComponent<EnemyHealth>().GetHP());
    }

    [Fact]
    public void CloneIsActiveFromTheStartWhenOwned()
    {
        Begin("PermanentUpgrades\tClone");
        Do("scene Game");
        Assert.NotNull(Find("SwordClone"));
    }

    [Fact]
    public void RoundIsWonWhenTheTimerRunsOut()
    {
        Begin();
        session.Stats.baseHealth = 100000f;
        Do("scene Game", "wait 1");
        Assert.Equal("04:58", Get<TMP_Text>("TimerText").text);
        Do("wait 300");
        Assert.True(session.Status.isVictory);
        Assert.NotNull(Find("WinScreen"));
        Assert.Equal("Victory!", Get<TMP_Text>("StatusText").text);
        Assert.Equal("", Get<TMP_Text>("TimerText").text);
        Assert.Equal(0f, Time.timeScale);
        foreach (string part in new[] { "Rune2", "Rune3", "Rune4", "Head", "LHand", "RHand" })
        {
            Assert.True(Get<Animator>(part).GetBool("Activation"));
        }
        Assert.True(Get<AudioSource>("Breath").isPlaying);
    }

    [Fact]
    public void RoundIsLostWhenHpIsGoneOrRIsPressed()
    {
        Begin();
        session.Stats.baseHealth = 5f;
        Do("scene Game", "wait 4.2");
        Assert.True(session.Status.isGameOver && !session.Status.isVictory);
        Assert.NotNull(Find("EndScreen"));
        Assert.Equal("Lost...", Get<TMP_Text>("StatusText").text);
        Assert.Equal(0f, Time.timeScale);
        Do("scene Game");
        Assert.Null(Find("EndScreen"));
        Do("key R");
        Assert.NotNull(Find("EndScreen"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LoadLevelResumesTimeAndLoadsTheScene()
    {
        Begin();
        Do("scene Game", "key R", "click Menu", "wait 0.1");
        Assert.NotNull(Find("Tree"));
        Assert.Null(Find("Owner"));
        Assert.Equal(1f, Time.timeScale);
        Do("scene Game", "key R", "click Restart", "wait 0.1");
        Assert.Null(Find("EndScreen"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ShopOffersItemsBelowTheirMaxAndMarksWhatTheWalletCantPay()
    {
        Begin("Coins\t4", "PermanentUpgrades\tBerserk");
        Do("scene Game", "key R", "click OpenShop");
        Assert.Equal(0f, Time.timeScale);
        foreach (string slot in new[] { "Slot1", "Slot2", "Slot3" })
        {
            GameObject shown = Find(slot);
            ShopItemSO item = session.Items.Single(i => i.itemName == shown.GetComponentsInChildren<TMP_Text>()[0].text);
            TMP_Text price = shown.GetComponentsInChildren<TMP_Text>()[2];
            Assert.NotEqual("Berserk", item.itemName);
            Assert.Equal(item.price.ToString(), price.text);
            Assert.Equal(item.price > 4 ? Color.red : Color.white, price.color);
            Assert.Equal(item.price <= 4, shown.GetComponent<Button>().interactable);
        }
        Do("click CloseShop");
        Assert.Null(Find("Shop"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClickingASlotBuysItsItemAndReloadsTheRound()
    {
        Begin("Coins\t20");
        Do("scene Game", "key R", "click OpenShop");
        ShopItemSO item = session.Items.Single(i => i.itemName == Get<TMP_Text>("Name").text);
        GameObject owner = Find("Owner");
        Do("click Slot1");
        Assert.Equal(20 - item.price, Get<PlayerWallet>("Wallet").coinsCollected);
        Assert.Equal((20 - item.price).ToString(), Saved("Coins"));
        Assert.Equal(item.upgradeEffect.name, Saved("PermanentUpgrades"));
        Do("wait 0.1");
        Assert.True(owner == null);
        Assert.Equal(1, Get<PlayerUpgradeHandler>("Upgrades").GetUpgradeLevel(item.upgradeEffect));
    }

    [Fact]
    public void SavedUpgradesAreAppliedToTheStatsFromTheirBase()
    {
        Begin("PermanentUpgrades\tDamage;HP;Speed;Shield;Gigantism;Berserk;Clone;Separation");
        Do("scene Game");
        HeroStats stats = session.Stats;
        Assert.Equal(40f, stats.currentDamage);
        Assert.Equal(60f, stats.currentHealth);
        Assert.Equal(0.75f, stats.currentAttackSpeed);
        Assert.Equal(1f, stats.currentAmountOfShields);
        Assert.Equal(1.2f, stats.currentShieldSpeed, 3);
        Assert.Equal(4.5f, stats.currentShieldRecovery);
        Assert.True(stats.currentClone && stats.currentGigantism && stats.currentSeparation);
        Assert.Equal(4.9f, stats.currentBonusDifficulty, 3);
    }

    [Fact]
    public void CoinsLastAcrossSceneLoadsAndRuns()
    {
        Begin("Coins\t2");
        Do("scene Game", "wait 2.2", "hit Enemy(Clone) 5 0", "scene Game");
        Assert.Equal(3, Get<PlayerWallet>("Wallet").coinsCollected);
        session = new Session(prefs);
        Do("scene Menu");
        Assert.Equal(3, Get<PlayerWallet>("Wallet").coinsCollected);
    }

    [Fact]
    public void TreeLinesJoinNodeCentresAndLightWhenTheParentHasALevel()
    {
        Begin("Coins\t10");
        Do("scene Menu");
        GameObject[] lines = Host.Live.Where(o => o.name == "Connection(Clone)").ToArray();
        Assert.Equal(5, lines.Length);
        RectTransform first = (RectTransform)lines[0].transform;
        Assert.Equal(250f, first.sizeDelta.x, 3);
        Assert.Equal(-100f, first.anchoredPosition.x, 3);
        Assert.Equal(75f, first.anchoredPosition.y, 3);
        Assert.Equal(0f, lines[0].GetComponent<Image>().color.a);
        Do("click DamageNode", "click Buy");
        Assert.Equal(1f, lines[0].GetComponent<Image>().color.a);
        Assert.Equal(0f, lines[3].GetComponent<Image>().color.a);
    }

    [Fact]
    public void ClickingANodeShowsItsInfoAboveIt()
    {
        Begin();
        Do("scene Menu", "click HPNode");
        Assert.Equal(1f, Get<CanvasGroup>("Popup").alpha);
        Assert.Equal("Thick skin 0/3", Get<TMP_Text>("Name").text);
        Assert.Equal("+10 HP", Get<TMP_Text>("Description").text);
        Assert.Equal("2", Get<TMP_Text>("Cost").text);
        Assert.Equal(new Vector2(-200f, 50f), Get<RectTransform>("Popup").anchoredPosition);
        Do("click Popup");
        Assert.Equal(1f, Get<CanvasGroup>("Popup").alpha);
        Do("click Overlay");
        Assert.Equal(0f, Get<CanvasGroup>("Popup").alpha);
    }

    [Fact]
    public void BuyButtonBuysALevelOfTheNode()
    {
        Begin("Coins\t5");
        Do("scene Menu", "click DamageNode", "click Buy");
        NodeInfo info = session.Nodes[0];
        Assert.Equal(1, info.currentLevel);
        Assert.Equal(4, info.currentPrice);
        Assert.Equal(3, Get<PlayerWallet>("Wallet").coinsCollected);
        Assert.Equal("Sharp blade 1/3", Get<TMP_Text>("Name").text);
        Assert.Equal("Damage", Saved("PermanentUpgrades"));
        Assert.Equal(10f, session.Stats.currentDamage);
    }

    [Fact]
    public void DraggingPansTheTreeAndScrollingZoomsItWithinItsLimits()
    {
        Begin();
        Do("scene Menu", "drag Tree 30 -20");
        Assert.Equal(new Vector2(30f, -220f), Get<RectTransform>("Content").anchoredPosition);
        Do("scroll Tree 2");
        Assert.Equal(1.2f, Find("Content").transform.localScale.x, 3);
        Do("scroll Tree -50");
        Assert.Equal(0.5f, Find("Content").transform.localScale.x, 3);
    }

    [Fact]
    public void ButtonsEaseTowardTheirHoverPressAndNormalSizes()
    {
        Begin();
        Do("scene Menu", "enter Buy", "wait 1");
        Assert.Equal(1.1f, Find("Buy").transform.localScale.x, 2);
        Do("down Buy", "wait 1");
        Assert.Equal(0.9f, Find("Buy").transform.localScale.x, 2);
        Do("enter DamageNode", "wait 1");
        Assert.Equal(1.1f, Find("DamageNode").transform.localScale.x, 2);
        Do("exit DamageNode", "wait 1");
        Assert.Equal(1f, Find("DamageNode").transform.localScale.x, 2);
    }

    [Fact]
    public void ActiveBuffMultipliesDamageForItsDuration()
    {
        Begin();
        Do("scene Game");
        Get<OwnerHealth>("Owner").StartCoroutine(new ActiveBuff().ActivateRoutine(session.Stats));
        Assert.Equal(10f, session.Stats.currentDamage);
        Do("wait 4.9");
        Assert.Equal(10f, session.Stats.currentDamage);
        Do("wait 0.2");
        Assert.Equal(5f, session.Stats.currentDamage);
    }
}
