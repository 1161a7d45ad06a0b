/*
 * Spawns waves of three enemy kinds on a circle around center every spawnInterval seconds. A
 * difficulty level is built from elapsed time plus a bonus from HeroStats. Fixed tables turn that
 * level into how many of each kind to spawn and how much HP each gets. Each enemy receives its
 * target and HP straight after instantiation.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private Transform center;
    [SerializeField] private float spawnRadius = 5f;
    [SerializeField] private float spawnInterval = 2f;
    
    [SerializeField] private HeroStats _stats;
    
    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private GameObject enemyFastPrefab;
    [SerializeField] private GameObject enemyFatPrefab;
    
    private float spawnTimer;
    private float gameTime;

    /// <summary>
    /// These are degree bands measured counterclockwise from +x; the gaps at 60-120 and 240-300
    /// keep enemies from spawning directly above or below center.
    /// </summary>
    private readonly Vector2[] allowedAngleRanges = new Vector2[]
    {
        new Vector2(0, 60),
        new Vector2(120, 240),
        new Vector2(300, 360)
    };
    
    void Update()
    {
        gameTime += Time.deltaTime;
        spawnTimer += Time.deltaTime;

        if (spawnTimer >= spawnInterval)
        {
            SpawnEnemiesBasedOnTime();
            // The timer is reset to zero rather than reduced, so any time past the interval is
            // dropped.
            spawnTimer = 0f;
        }
    }

    void SpawnEnemiesBasedOnTime()
    {
        int difficulty = GetDifficultyLevel();
        print("Current difficulty number is - " + difficulty);
        
        int enemyCount = GetEnemyCountForCurrentTime(difficulty);
        int fastEnemyCount = GetEnemyFastCountForCurrentTime(difficulty);
        int fatEnemyCount = GetEnemyFatCountForCurrentTime(difficulty);

        float enemyHP = GetEnemyHP(difficulty);
        float fastHP = GetEnemyFastHP(difficulty);
        float fatHP = GetEnemyFatHP(difficulty);
        
        for (int i = 0; i < enemyCount; i++)
        {
            SpawnEnemy(enemyPrefab, enemyHP);
        }

        for (int i = 0; i < fastEnemyCount; i++)
        {
            SpawnEnemy(enemyFastPrefab, fastHP);
        }

        for (int i = 0; i < fatEnemyCount; i++)
        {
            SpawnEnemy(enemyFatPrefab, fatHP);
        }
    }

    private int GetDifficultyLevel()
    {
        // The cast applies to gameTime before the division, so this is integer division: a bonus
        // of 1 at 95 s gives 1 + 3 = 4.
        return (int) _stats.currentBonusDifficulty + (int) gameTime / 30;
    }
    
    int GetEnemyCountForCurrentTime(int dif)
    {
        // Up to level 8 the counts come from the table; above that they grow by one per level, so
        // level 10 gives 2.
        if(dif < 1) return 1;
        else if(dif < 2) return 2;
        else if(dif < 3) return 1;
        else if(dif < 5) return 2;
        else if(dif < 6) return 0;
        else if(dif < 7) return 1;
        else if(dif < 8) return 1;
        else if(dif < 9) return 1;
        else return dif - 8;
    }

    float GetEnemyHP(int dif)
    {
        // Level 4 gives 7 HP; from level 9 up, HP rises by one per level, so level 10 gives 12.
        if(dif < 3) return 5f;
        else if(dif < 8) return 7f;
        else if(dif < 9) return 9f;
        else return 11f + (dif-9);
    }
    
    int GetEnemyFastCountForCurrentTime(int dif)
    {
        if(dif < 1) return 0;
        else if(dif < 2) return 0;
        else if(dif < 3) return 1;
        else if(dif < 4) return 1;
        else if(dif < 5) return 2;
        else if(dif < 6) return 0;
        else if(dif < 7) return 0;
        else if(dif < 8) return 0;
        else if(dif < 9) return 1;
        else return dif - 8;
    }
    
    float GetEnemyFastHP(int dif)
    {
        if(dif < 8) return 5f;
        else if(dif < 9) return 7f;
        else return 9f + (dif-9);
    }
    
    int GetEnemyFatCountForCurrentTime(int dif)
    {
        if(dif < 1) return 0;
        else if(dif < 2) return 0;
        else if(dif < 3) return 0;
        else if(dif < 5) return 0;
        else if(dif < 6) return 1;
        else if(dif < 7) return 1;
        else if(dif < 8) return 2;
        else if(dif < 9) return 1;
        else return dif - 8;
    }
    
    float GetEnemyFatHP(int dif)
    {
        // Fat enemies gain 7 HP per level past 9, so level 10 gives 36.
        if(dif < 8) return 16f;
        else if(dif < 9) return 22f;
        else return 29f + (dif-9)*7;
    }
    
    float GetRandomAllowedAngle()
    {
        // A band is picked uniformly first, so the 120-degree band gets no more spawns than each
        // 60-degree one.
        Vector2 range = allowedAngleRanges[Random.Range(0, allowedAngleRanges.Length)];
        return Random.Range(range.x, range.y);
    }

    void SpawnEnemy(GameObject enemy_pref, float HP)
    {
        float angle = GetRandomAllowedAngle();
        float angleRad = Mathf.Deg2Rad * angle;

        Vector3 direction = new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad), 0);
        // This is the point on the circle of spawnRadius around center at the chosen angle.
        Vector3 spawnPos = direction * spawnRadius + center.position;

        GameObject enemy = Instantiate(enemy_pref, spawnPos, Quaternion.identity);
        enemy.GetComponent<EnemyMovement>().enemyTarget = center;
        enemy.GetComponent<EnemyHealth>().Spawn(HP);
    }
}
