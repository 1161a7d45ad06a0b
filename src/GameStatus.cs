/*
 * A shared asset that holds the game-over state and announces the end message to subscribers.
 * Victory fires only once until ResetStatus is called, while Defeat fires on every call.
 * ResetStatus clears isGameOver but leaves isVictory as it was, so a new round must call it at
 * start.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "GameStatus", menuName = "Game/GameStatus")]
public class GameStatus : ScriptableObject
{
    [Header("Status names")]
    public string victory = "Victory!";
    public string defeat = "Lost...";
    
    public bool isGameOver = false;
    public bool isVictory = false;
    public UnityAction<string> OnGameEnded;
    public UnityAction<string> OnEnemyDead;

    public void Victory()
    {
        if(isGameOver) return;
        isGameOver = true;
        isVictory = true;
        OnGameEnded?.Invoke(victory);
    }
    
    public void Defeat()
    {
        isVictory = false;
        isGameOver = true;
        OnGameEnded?.Invoke(defeat);    
    }

    public void ResetStatus()
    {
        isGameOver = false;
    }
}
