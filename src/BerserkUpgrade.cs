/*
 * Multiplies current damage by damageMultiplier; base 5 with the default 2 becomes 10.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BerserkUpgrade", menuName = "Upgrades/Berserk")]
public class BerserkUpgrade : UpgradeEffect
{
    public float damageMultiplier = 2f;
    public override void Apply(HeroStats stats)
    {
        stats.currentDamage *= damageMultiplier;
    }
}
