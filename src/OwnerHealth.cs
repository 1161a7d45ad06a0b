/*
 * Owns the player's health, a rotating set of six shields, the instructions pause screen and
 * defeat. Start reads max health, shield cooldown and the clone option from HeroStats. Update then
 * handles the Escape and R keys, triggers defeat at zero HP, and brings shields back one at a time
 * on a cooldown until the active count reaches the amount in HeroStats. Shields report their loss
 * through DisactivateShield, which returns their index to the inactive pool.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Random = UnityEngine.Random;

public class OwnerHealth : MonoBehaviour
{
    // Events
    public event Action<float, float> OnHealthChanged;
    
    // Stats
    [SerializeField] private GameStatus _status;
    [SerializeField] private HeroStats _stats;
    
    // Iterators
    public static int killCounter;
    public static bool isInstructed;

    // Shields
    [SerializeField] private GameObject shieldPrefab;
    [SerializeField] private GameObject _instructionsScreen;
    private bool activeClone;
    [SerializeField] private GameObject swordClone;
    [SerializeField] private List<ShieldMovement> shields;
    [SerializeField] private float maxHP;

    // Health system
    private float currentHP;
    private bool endGameOver;

    private void Start()
    {
        // Each shield gets its own 60-degree slot, so the list needs at least six entries and a
        // shield's index equals its angle / 60.
        shields[0].Setup(0f);
        shields[1].Setup(60f);
        shields[2].Setup(120f);
        shields[3].Setup(180f);
        shields[4].Setup(240f);
        shields[5].Setup(300f);
        
        maxHP = _stats.currentHealth;
        activeClone = _stats.currentClone;
        
        if(activeClone) swordClone.SetActive(true);
        cooldown = _stats.currentShieldRecovery;
        activationTime = -cooldown;
        Time.timeScale = 1f;
        endGameOver = false;

        currentHP = maxHP;
        spr = GetComponent<SpriteRenderer>();
        normalColor = spr.color;
        OnHealthChanged?.Invoke(currentHP, maxHP);
        
        // isInstructed is static, so the instructions open automatically only on the first scene
        // load of a session.
        if(!isInstructed)
        {
            _instructionsScreen.SetActive(true); 
            Time.timeScale = 0f;
            isInstructed = true;
            isInstructionOpened = true;
        }
    }

    public static bool isInstructionOpened;
    
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!isInstructionOpened)
            {
                _instructionsScreen.SetActive(true);
                Time.timeScale = 0;
                isInstructionOpened = true;
            }
            else
            {
                _instructionsScreen.SetActive(false);
                Time.timeScale = 1;
                isInstructionOpened = false;
            }
        }
        
        if(Input.GetKeyDown(KeyCode.R)) GameOver();

        // GameOver is called every frame while HP is zero, until GameOverEnd sets endGameOver.
        if(currentHP <= 0 && !endGameOver) GameOver();
        
        // The active count is shields.Count minus the inactive indexes, and a cooldown starts
        // whenever it is below the target. With a target of 3 and a cooldown of 2 s, shields come
        // back at about 2, 4 and 6 s.
        if(shields.Count - inactiveShields.Count < _stats.currentAmountOfShields  &&  spawnShield)
        {
            print(shields.Count - inactiveShields.Count);
            activationTime = Time.time;
            spawnShield = false;
        }
        if(!spawnShield)
        {
            if(Time.time > activationTime + cooldown)
            {
                ActivateNewShield();
                spawnShield = true;
                print(shields.Count - inactiveShields.Count);
            }
        }
    }

    // Shield system
    private float cooldown;
    private float activationTime;
    private bool spawnShield = true;

    /// <summary>
    /// The list starts with every index, so every shield counts as inactive until the cooldown
    /// first elapses.
    /// </summary>
    List<int> inactiveShields = new List<int> {0, 1, 2, 3, 4, 5};

    private void ActivateNewShield()
    {
        int index = Random.Range(0, inactiveShields.Count);
        
        print(inactiveShields[index]);
        print(shields.Count);
        
        shields[inactiveShields[index]].TurnOn();
        
        inactiveShields.Remove(inactiveShields[index]);
    }
    
    public void DisactivateShield(float angle)
    {
        // The cast applies to angle first and then integer division follows, so 240 gives index 4.
        inactiveShields.Add((int) angle/60);
    }

    // Damage system
    private SpriteRenderer spr;
    private Color normalColor;
    [SerializeField] private Color afterDMGColor;

    [SerializeField] private float timeAfterDMG = 1;

    public void TakeDMG(float DMG)
    {
        currentHP -= DMG;
        Debug.Log("DMG Taken! Current Hp - " + currentHP.ToString());

        // Clamping keeps HP within 0..maxHP, so a negative DMG heals only up to maxHP.
        currentHP = Mathf.Clamp(currentHP, 0, maxHP);
        OnHealthChanged?.Invoke(currentHP, maxHP);
        StartCoroutine(ChangeSpriteAfterDmg());
    }
    
    public IEnumerator ChangeSpriteAfterDmg()
    {
        spr.color = afterDMGColor;
        yield return new WaitForSeconds(timeAfterDMG / 3);
        spr.color = normalColor;
    }
    
    // GameOver system

    [SerializeField] private GameObject gameOverPanel;
    [SerializeField] private TMP_Text amountOfKills;
    
    private void GameOver()
    {
        _status.Defeat();
        Time.timeScale = 0;
    }

    public void GameOverEnd()
    {
        endGameOver = true;
    }
}
