/*
 * Adds to shield count and speed, subtracts extraRecovery from shield recovery, and raises
 * difficulty by 0.2; a recovery of 5 minus 1 gives 4.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "NewShieldUpgrade", menuName = "Upgrades/Shield Buff")]
public class ShieldUpgrade : UpgradeEffect
{
    public float extraAmount;
    public float extraSpeed;
    public float extraRecovery;
    public override void Apply(HeroStats stats)
    {
        stats.currentAmountOfShields += extraAmount;
        stats.currentShieldSpeed += extraSpeed;
        stats.currentShieldRecovery -= extraRecovery;
        stats.currentBonusDifficulty += 0.2f;
    }
}
