/*
 * Multiplies current attack speed by speedMultiplier and adds 0.5 to bonus difficulty; a
 * multiplier of 1.5 turns 1 into 1.5.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpeedUpgrade", menuName = "Upgrades/Passive/Speed")]
public class SpeedUpgrade : UpgradeEffect
{
    public float speedMultiplier;

    public override void Apply(HeroStats stats)
    {
        stats.currentAttackSpeed *= speedMultiplier;
        stats.currentBonusDifficulty += 0.5f; // Ускорение атак экстремально повышает сложность
    }
}
