/*
 * Adds extraDamage to current damage and 0.2 to difficulty; the default 5 turns base 5 into 10.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewDamageUpgrade", menuName = "Upgrades/Damage Buff")]
public class DamageUpgrade : UpgradeEffect
{
    public float extraDamage = 5f;
    public override void Apply(HeroStats stats)
    {
        stats.currentDamage += extraDamage;
        stats.currentBonusDifficulty += 0.2f;
    }
}
