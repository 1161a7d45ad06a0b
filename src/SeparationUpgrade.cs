/*
 * Turns on separation and raises bonus difficulty by 1 when applied to the hero's stats.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "SeparationUpgrade", menuName = "Upgrades/Separation Buff")]
public class SeparationUpgrade : UpgradeEffect
{
    public override void Apply(HeroStats stats)
    {
        stats.currentSeparation = true;
        stats.currentBonusDifficulty += 1;
    }
}
