/*
 * Shows the level reached, then either a restart button or, when continue-after-lose is on and a
 * rewarded video is loaded, continue and no-thanks buttons with a draining timer image. Continue
 * and no-thanks clicks are raised as static events for other code to handle. Restart calls
 * LHelper.RestartGame directly. When the timer empties, no-thanks is hidden and restart is shown.
 */
using Module.Ui;
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class LoseScreen : AnimatedScreen
{
    /// <summary>
    /// These events are static, so handlers stay attached across every LoseScreen instance until
    /// removed.
    /// </summary>
    public static event Action ContinueButtonClicked;
    public static event Action NoThanksButtonClicked;
    #region Unity code
    [SerializeField] private Text levelNumText;  
    [SerializeField] private Image timerImage;    
    
    [SerializeField] private Button restartButton;

    [SerializeField] private Button continueButton;
    [SerializeField] private Button noThanksButton;

    private Coroutine _timerCoroutine;
    #endregion
    
    #region Screen API
    public override string ScreenKey => ModuleScreenKey.LoseMenu;
    #endregion

    #region Base

    private void Start()
    {
        // A sorting order of 10 draws this canvas above canvases with a lower order.
        GetComponent<Canvas>().sortingOrder = 10;
    }

    public override void InitializeButtons()
    {
        Debug.Log($"Is Rewarded available: {AdsManager.instance.IsLoadedRewarded}");
        
        if (AdsManager.instance.ContinueAfterLoseAd)
        {
            // Hidden up front. ShowRestartButton brings it back either at once, when no rewarded
            // video is loaded, or when the timer runs out.
            restartButton.gameObject.SetActive(false);

            if (AdsManager.instance.IsLoadedRewarded)
            {
                // Cleared before adding so that repeated InitializeButtons calls don't stack
                // handlers and fire a click twice.
                continueButton.onClick.RemoveAllListeners();
                continueButton.onClick.AddListener(OnContinueButtonClick);
                continueButton.gameObject.SetActive(true);
                
                noThanksButton.onClick.RemoveAllListeners();
                noThanksButton.onClick.AddListener(OnNoThanksButtonClick);
                noThanksButton.gameObject.SetActive(true);
                
                // Stop any earlier countdown so two never drain the image together; each one
                // starts from a full image.
                if (_timerCoroutine != null) StopCoroutine(_timerCoroutine);
                timerImage.fillAmount = 1f;
                _timerCoroutine = StartCoroutine(TimerRoutine(ShowRestartButton));
                return;   
            }
        }
        
        // Reached when continue-after-lose is off or no rewarded video is loaded.
        ShowRestartButton();
    }

    public override void DeinitializeButtons()
    {
        restartButton.onClick.RemoveAllListeners();
        continueButton.onClick.RemoveAllListeners();
        noThanksButton.onClick.RemoveAllListeners();
        // Stopping the countdown keeps it from showing restart and re-adding its listener after
        // the buttons are torn down.
        if (_timerCoroutine != null) StopCoroutine(_timerCoroutine);
            
    }
    
    private void ShowRestartButton()
    {
        restartButton.gameObject.SetActive(true);
        // Cleared first so the restart handler is attached once, however many times this runs.
        restartButton.onClick.RemoveAllListeners();
        restartButton.onClick.AddListener(OnRestartButtonClick);
    }

    private void OnRestartButtonClick()
    {
        LHelper.RestartGame();
    }
    
    private void OnContinueButtonClick()
    {
        ContinueButtonClicked?.Invoke();
    }
    
    private void OnNoThanksButtonClick()
    {
        NoThanksButtonClicked?.Invoke();
    }

    protected override void OnDataSet(object dataToSet)
    {
        // The property pattern pulls out CurrentLevel; any other data type leaves the text
        // unchanged.
        if (dataToSet is not LoseScreenData { CurrentLevel: var currentLevel }) return;
        
        levelNumText.text = currentLevel.ToString();
    }
    #endregion

    #region Core Logic
    private IEnumerator TimerRoutine(Action onEnd)
    {
        while (timerImage.fillAmount > 0)
        {
            // Drains 1/30 per physics step, so emptying takes about 30 steps, roughly 0.6 s at
            // Unity's default 0.02 s fixed step.
            timerImage.fillAmount -= 0.1f / 3;
            yield return new WaitForFixedUpdate();
        }
        
        // Only the no-thanks choice lapses with the timer; the continue button stays visible
        // alongside restart.
        noThanksButton.gameObject.SetActive(false);
        onEnd?.Invoke();
    }
    #endregion
}
