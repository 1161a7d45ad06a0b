/*
 * Turns on gigantism, halves attack speed, adds 10 damage and 1 difficulty; base attack speed 1
 * becomes 0.5.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "GigantismUpgrade", menuName = "Upgrades/Gigantism Buff")]
public class GigantismUpgrade : UpgradeEffect
{
    public override void Apply(HeroStats stats)
    {
        stats.currentGigantism = true;
        stats.currentAttackSpeed /= 2;
        stats.currentDamage += 10;
        stats.currentBonusDifficulty += 1;
    }
}
