/*
 * Holds a hero's base values, set in the asset, and current values derived from them. ResetStats
 * copies every base field into its current counterpart, and upgrade effects then change only the
 * current fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewHeroStats", menuName = "Stats/HeroStats")]
public class HeroStats : ScriptableObject
{
    [Header("Base Values")]
    public float baseBonusDifficulty;
    public float baseDamage = 5f;
    public float baseHealth = 50f;
    public float baseAttackSpeed = 1f;
    public float baseAmountOfShields;
    public float baseShieldSpeed = 1f;
    public float baseShieldRecovery = 5;
    public bool  baseClone;
    public bool baseSeparation;
    public bool baseGigantism;

    [Header("Current Calculated Values")]
    public float currentBonusDifficulty;
    public float currentDamage;
    public float currentHealth;
    public float currentAttackSpeed;
    public float currentAmountOfShields;
    public float currentShieldSpeed;
    public float currentShieldRecovery;
    public bool currentClone;
    public bool currentSeparation;
    public bool currentGigantism;

    /// <summary>
    /// Runs when the asset is loaded or enabled, so current values equal the base values before any
    /// upgrade is applied.
    /// </summary>
    private void OnEnable()
    {
        ResetStats();
    }
    /// <summary>
    /// PlayerUpgradeHandler calls this before replaying purchases, so each recalculation starts
    /// from base instead of stacking on earlier results.
    /// </summary>
    public void ResetStats()
    {
        currentBonusDifficulty = baseBonusDifficulty;
        currentDamage = baseDamage;
        currentHealth = baseHealth;
        currentAttackSpeed = baseAttackSpeed;
        currentAmountOfShields = baseAmountOfShields;
        currentShieldSpeed = baseShieldSpeed;
        currentShieldRecovery = baseShieldRecovery;
        currentClone = baseClone;
        currentSeparation = baseSeparation;
        currentGigantism = baseGigantism;
    }
}
