/*
 * Base asset for upgrades that change HeroStats when applied.
 */
using UnityEngine;

public abstract class UpgradeEffect : ScriptableObject
{
    public bool isUnique = false;

    public abstract void Apply(HeroStats stats);
}
