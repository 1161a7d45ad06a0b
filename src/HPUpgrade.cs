/*
 * Adds extraHealth to current health; the default 10 raises base 50 to 60.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewHPUpgrade", menuName = "Upgrades/HP Buff")]
public class HPUpgrade : UpgradeEffect
{
    public float extraHealth = 10f;
    public override void Apply(HeroStats stats)
    {
        stats.currentHealth += extraHealth;
    }
}
