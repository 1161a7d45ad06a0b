/*
 * Listens for sword kills through the static EnemyHealth.OnDeath event. When the separation
 * upgrade is active, it spawns four mini swords that fly out diagonally from the kill point.
 */
using UnityEngine;

public class MiniSwordSpawner : MonoBehaviour
{
    public GameObject miniSwordPrefab;
    public float miniSwordSpeed = 5f;
    public float miniSwordLifeTime = 2f;

    [SerializeField] private HeroStats _stats;
    
    private readonly float[] angles = { 45f, 135f, 225f, 315f };

    private void OnEnable()
    {
        EnemyHealth.OnDeath += SpawnMiniSwords;
    }

    private void OnDisable()
    {
        // The event is static, so unsubscribing keeps it from holding a reference to a destroyed
        // spawner.
        EnemyHealth.OnDeath -= SpawnMiniSwords;
    }

    private void SpawnMiniSwords(Vector3 spawnPosition)
    {
        if(!_stats.currentSeparation) return;
        
        foreach (var angle in angles)
        {
            Quaternion rotation = Quaternion.Euler(0, 0, angle);
            GameObject miniSword = Instantiate(miniSwordPrefab, spawnPosition, rotation);

            miniSword.GetComponent<MiniSword>().Init(angle, miniSwordSpeed, miniSwordLifeTime, _stats);
        }
    }
}
