/*
 * Drives the in-game HUD: it shows the countdown from GameTimer, opens the win or loss screen when
 * GameStatus reports the end, and loads scenes asynchronously. Handlers are attached in OnEnable
 * and detached in OnDisable, so the shared status asset keeps no reference after this object goes
 * away.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameUI : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private GameStatus _status;
    [SerializeField] private GameTimer _timer;
    
    [Header("UI elements")]
    [SerializeField] private TextMeshProUGUI _timerText;
    [SerializeField] private TextMeshProUGUI _statusText;  
    [SerializeField] private GameObject _endScreen;
    [SerializeField] private GameObject _winScreen;
    [SerializeField] private GameObject _instructionsScreen;

    private string _sceneToLoad = "Menu";

    private void OnEnable()
    {
        _status.OnGameEnded += ShowEndScreen;
        _timer.OnTimerTick += UpdateTimer;
    }
    
    private void OnDisable()
    {
        _status.OnGameEnded -= ShowEndScreen;
        _timer.OnTimerTick -= UpdateTimer;
    }

    private void UpdateTimer(float time)
    {
        // For example, 125.7 s gives 2 minutes and 5 seconds, shown as 02:05.
        int minutes = Mathf.FloorToInt(time / 60);
        int seconds = Mathf.FloorToInt(time % 60);
        
        string formattedTime = string.Format("{0:00}:{1:00}", minutes, seconds);
        _timerText.text = formattedTime;
        if(time <= 0f) _timerText.text = "";
    }
    
    private void ShowEndScreen(string message)
    {
        // Pauses the game; LoadLevel and CloseInstructions restore the time scale.
        Time.timeScale = 0;
        // The screen is chosen by comparing the message to the victory text, so the victory and
        // defeat strings must stay distinct.
        if(message == _status.victory)
        {
            _winScreen.SetActive(true);
        }
        else
        {
            _endScreen.SetActive(true);
        }
        _statusText.text = message;
    }
    
    public void LoadLevel(string scene)
    {
        Time.timeScale = 1;
        
        StartCoroutine(LoadScene(scene));
    }

    public void CloseInstructions()
    {
        Time.timeScale = 1f;
        _instructionsScreen.SetActive(false);
        // Keeps OwnerHealth's Escape toggle in step with the screen closed here.
        OwnerHealth.isInstructionOpened = false;
    }

    private AsyncOperation asyncLoad;
    private IEnumerator LoadScene(string s)
    {
        asyncLoad = SceneManager.LoadSceneAsync(s, LoadSceneMode.Single);
        
        while (!asyncLoad.isDone)
        {
            if (asyncLoad.progress >= 0.9f)
            {
                asyncLoad.allowSceneActivation = true;
            }
            
            yield return null;
        }
    }
}
