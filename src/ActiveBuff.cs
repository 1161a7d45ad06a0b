/*
 * Coroutine that multiplies current damage, waits duration seconds, then writes back the damage
 * captured beforehand; it must be run with StartCoroutine.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "BerserkActive", menuName = "Upgrades/Active/Berserk")]
public class ActiveBuff : ScriptableObject
{
    public float damageMultiplier = 2f;
    public float duration = 5f;

    public IEnumerator ActivateRoutine(HeroStats stats)
    {
        float originalDamage = stats.currentDamage;
        stats.currentDamage *= damageMultiplier;

        Debug.Log("Активирован бафф урон увеличен");

        // WaitForSeconds uses scaled time, so a zero time scale stalls the buff.
        yield return new WaitForSeconds(duration);

        stats.currentDamage = originalDamage;
        Debug.Log("Бафф закончился");
    }
}
