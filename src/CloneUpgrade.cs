/*
 * Turns on the clone flag and raises bonus difficulty by 2.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CloneUpgrade", menuName = "Upgrades/Clone Buff")]
public class CloneUpgrade : UpgradeEffect
{
    public override void Apply(HeroStats stats)
    {
        stats.currentClone = true;
        stats.currentBonusDifficulty += 2f;
    }
}
