/*
 * Counts down the round, pushes the remaining time to listeners each frame, and declares victory
 * through GameStatus when time runs out. Alongside this it tracks elapsed time and, at fixed
 * marks, switches on rune animations. It then switches on hand and head animations along with a
 * breathing sound that gets louder. Each animation fires once, guarded by its own flag, and all of
 * this stops once the game is over.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameTimer : MonoBehaviour
{
    [SerializeField] private GameStatus _status;
    [SerializeField] private UpgradeUIController _upgradeSystem;
    
    [SerializeField] private float _timeRemaining = 60f; // Время в секундах
    public UnityAction<float> OnTimerTick;

    
    [SerializeField] private Animator animRune2;
    [SerializeField] private Animator animRune3;
    [SerializeField] private Animator animRune4;

    [SerializeField] private Animator animHead;
    [SerializeField] private Animator animLHand;
    [SerializeField] private Animator animRHand;
    
    private float gameTime;
    
    [SerializeField] private AudioSource breathSounds;
    
    private const string RUNE = "Activation";

    private bool rune2, rune3, rune4, lHand, rHand, head;
    
    private void Start()
    {
        // The status asset keeps its runtime values across scene loads, so the flag left by a
        // previous round is cleared here.
        _status.ResetStatus();
    }
    
    void Update()
    {
        if(_status.isGameOver)  return;
        
        gameTime += Time.deltaTime;
        
        if (_timeRemaining > 0)
        {
            _timeRemaining -= Time.deltaTime;
            
            OnTimerTick?.Invoke(_timeRemaining);
        }
        else
        {
            _timeRemaining = 0;
            // This branch runs every frame once time hits zero, but Victory is guarded and sets
            // isGameOver, so the early return stops it after the first call.
            WinProcess();
        }
        
        if(gameTime >= 75f && gameTime < 150f)
        {
            if (!rune2)
            {
                animRune2.SetBool(RUNE, true);
                rune2 = true;
            }
        }
        else if(gameTime >= 150f && gameTime < 225f)
        {
            if (!rune3)
            {
                animRune3.SetBool(RUNE, true);
                rune3 = true;
            }
        }
        else if(gameTime >= 225f && gameTime < 300f)
        {
            if (!rune4)
            {
                animRune4.SetBool(RUNE, true);
                rune4 = true;
            }
        }
        
        
        // The hands and head follow their own schedule: the right hand starts with the sound at
        // 150 s, the left hand at 200 s with volume 0.3, and the head at 250 s with volume 0.5.
        if(gameTime >= 150f && gameTime < 200f)
        {
            if (!rHand)
            {
                animRHand.SetBool(RUNE, true);
                rHand = true;
                breathSounds.Play();
            }
        }
        else if(gameTime >= 200f && gameTime < 250f)
        {
            if (!lHand)
            {
                animLHand.SetBool(RUNE, true);
                lHand = true;
                breathSounds.volume = 0.3f;
            }
        }
        else if(gameTime >= 250f && gameTime < 300f)
        {
            if (!head)
            {
                animHead.SetBool(RUNE, true);
                head = true;
                breathSounds.volume = 0.5f;
            }
        }
    }
    
    private void WinProcess()
    {
        _status.Victory();
    }
}
