/*
 * Tracks an enemy's hit points and reports each change through an instance event. A lethal hit
 * drops coins, untags the object and starts a death animation chosen by the hit direction. The
 * object is removed only later, when Death is called: that call counts the kill, raises the static
 * OnDeath only for sword kills, and destroys the object. Non-lethal hits flash a tint on the
 * sprite through a MaterialPropertyBlock.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    // Events
    public event Action<float, float> OnHealthChanged;
    public static event Action<Vector3> OnDeath;
    
    // Parameters
    [SerializeField] private float maxHP = 10f;
    [SerializeField] private int coinsToDrop = 5;
    [SerializeField] private float timeAfterDMG = 1f;
    
    // Links
    [SerializeField] private SpriteRenderer spr;
    [SerializeField] private Animator anim;
    
    // Local variables
    private float currentHP;
    
    private CircleCollider2D coll;  
    private MaterialPropertyBlock mpb;
    
    [SerializeField] private Color afterDMGColor;

    private ParticleCoin coinManager;
    
    private bool isDeadBySword;
    
    // Animation constants
    public const string DEATH = "death";
    public const string LDEATH = "ldeath";
    public const string RDEATH = "rdeath";

    private void Start()
    {
        currentHP = maxHP;
        coinManager = FindAnyObjectByType<ParticleCoin>();
        coll = GetComponent<CircleCollider2D>();
        mpb = new MaterialPropertyBlock();
        OnHealthChanged?.Invoke(currentHP, maxHP);
    }
    
    /// <summary>
    /// Called by the spawner right after instantiation; Start runs later and sets currentHP to
    /// maxHP again, which by then equals HP.
    /// </summary>
    public void Spawn(float HP)
    {
        maxHP = HP;
        currentHP = maxHP;
    }
    
    public void TakeDMG(float DMG, int dir)
    {
        currentHP -= DMG;
        
        OnHealthChanged?.Invoke(currentHP, maxHP);
        DamagePopup.Create(transform.position, DMG);
        
        if(currentHP <= 0)
        {
            if(coinManager != null)
            {
                coinManager.DropCoins(transform.position, 1);
            }
            
            gameObject.tag = "Untagged";
            
            // dir 0 plays the plain death, 1 the left one and any other value the right one; only
            // the last two mark the kill as a sword kill.
            if(dir == 0) anim.SetBool(DEATH, true);
            else if(dir == 1)
            {
                isDeadBySword = true;
                anim.SetBool(LDEATH, true);
            }
            else
            {
                isDeadBySword = true;
                anim.SetBool(RDEATH, true);
            }
        }
        else
        {
            OnHealthChanged?.Invoke(currentHP, maxHP);
            StartCoroutine(ChangeSpriteAfterDmg());
        }
    }
    
    public IEnumerator ChangeSpriteAfterDmg()
    {
        spr.GetPropertyBlock(mpb);
        mpb.SetColor("_Tint", afterDMGColor);
        spr.SetPropertyBlock(mpb);
        
        // This wait uses scaled time, so with timeAfterDMG 1 the tint lasts about 0.33 s and stays
        // on while the game is paused.
        yield return new WaitForSeconds(timeAfterDMG/3);
        
        mpb.SetColor("_Tint", Color.white);
        spr.SetPropertyBlock(mpb);
    } 
    
    public void Death()
    {
        OwnerHealth.killCounter++;
        if(isDeadBySword)
            OnDeath?.Invoke(transform.position);
        
        Destroy(gameObject);
    }
    
    public float GetHP()
    {
        return currentHP;
    }
    
}
