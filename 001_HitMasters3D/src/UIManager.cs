using System;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's UI: shows the game's screens with their data through UiScreenManager and keeps
/// the views of the boot scene's canvas (money, level slider).
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// The level's progress bar: the fraction of the active platform's targets still standing.
    /// </summary>
    public class LevelProgressSlider
    {
        private readonly Slider _slider;
        private readonly Image _background;

        public LevelProgressSlider(Slider slider, Image background)
        {
            _slider = slider;
            _background = background;
        }

        public GameObject gameObject => _slider.gameObject;

        public Color color { get => _background.color; set => _background.color = value; }

        public float value
        {
            get => _slider.value;
            set
            {
                _slider.value = value;
                Instance.inGameScreenData?.ChangeLvlProgressBarFill(1f - value);
            }
        }
    }

    /// <summary>
    /// Puts the level's progress bar back to full at the start of a level.
    /// </summary>
    public class LevelChangeAnimationController
    {
        public void ReturnOldValue() => Instance.LevelSlider.value = 1f;
    }

    /// <summary>
    /// The weapon the player looks at in the shop.
    /// </summary>
    public class ViewPreviewer
    {
        public bool Interactable { get; private set; } = true;

        public object currentWeapon => ItemsManager.SelectedItem;

        public void DisableInteraction() => Interactable = false;
    }

    public class InventoryView
    {
        public ViewPreviewer ViewPreviewer { get; } = new ViewPreviewer();
    }

    public static UIManager Instance { get; private set; }

    public event Action OnLevelRestart;
    public event Action OnLevelLoadNextLevel;

    public GameObject joystickPanel;
    public Text moneyDisplayView;
    [SerializeField] private Slider levelSlider;
    [SerializeField] private Image levelSliderBackground;
    [SerializeField] private GameObject levelSliderFill;
    [SerializeField] private LevelLocationsData levelLocations;
    [SerializeField] private Sprite[] levelMarks;

    private int _levelNumber = 1;

    public string GUIDialogController => ModuleScreenKey.Dialog;
    public string GUILoadingController => ModuleScreenKey.Loading;

    public InGameScreenData inGameScreenData { get; private set; }
    public LevelProgressSlider LevelSlider { get; private set; }
    public GameObject LevelSliderFill => levelSliderFill;
    public LevelChangeAnimationController levelChangeAnimationController { get; } = new LevelChangeAnimationController();
    public InventoryView Inventory { get; } = new InventoryView();

    private static UiScreenManager Screens => UiScreenManager.Instance;

    private void Awake()
    {
        Instance = this;
        LevelSlider = new LevelProgressSlider(levelSlider, levelSliderBackground);
        _levelNumber = SaveManager.Settings.Level;
    }

    private void OnEnable()
    {
        LevelStatesManager.Restart += RaiseLevelRestart;
        LevelStatesManager.LoadNextLevel += RaiseLevelLoadNextLevel;
        EconomicSystem.MoneyAmountChanged += ShowMoneyAmount;
        LoseScreen.ContinueButtonClicked += OnLoseScreenContinue;
        LoseScreen.NoThanksButtonClicked += OnLoseScreenNoThanks;
        ScenesLoader.Instance.SceneLoadingAsync += ShowLoadingPage;
        ShowMoneyAmount(EconomicSystem.MoneyAmount);
    }

    private void OnDisable()
    {
        LevelStatesManager.Restart -= RaiseLevelRestart;
        LevelStatesManager.LoadNextLevel -= RaiseLevelLoadNextLevel;
        EconomicSystem.MoneyAmountChanged -= ShowMoneyAmount;
        LoseScreen.ContinueButtonClicked -= OnLoseScreenContinue;
        LoseScreen.NoThanksButtonClicked -= OnLoseScreenNoThanks;
        if (ScenesLoader.Instance)
            ScenesLoader.Instance.SceneLoadingAsync -= ShowLoadingPage;
    }

    /// <summary>
    /// The loading page follows the load and lets the scene in once it is ready.
    /// </summary>
    private void ShowLoadingPage(AsyncOperation operation) => Screens.ShowScreen(ModuleScreenKey.Loading, operation);

    private void RaiseLevelRestart() => OnLevelRestart?.Invoke();

    private void RaiseLevelLoadNextLevel() => OnLevelLoadNextLevel?.Invoke();

    private void ShowMoneyAmount(int amount) => moneyDisplayView.text = amount.ToString();

    /// <summary>
    /// The control screen waits for the first touch, which begins the level; the main menu shows
    /// beside it until then.
    /// </summary>
    public void ShowControlScreen()
    {
        var data = new PlayerControlScreenData();
        data.PointerDownFirstTime += OnFirstTouch;
        Screens.ShowScreen(ModuleScreenKey.PlayerControl, data);
        ShowFirstFrameScreen();
    }

    private void OnFirstTouch()
    {
        if (LevelStatesManager.State == LevelState.Begin)
            return;

        Screens.HideScreen(ModuleScreenKey.MainMenu);
        LevelStatesManager.SetState(LevelState.Begin);
    }

    public void ShowFirstFrameScreen()
    {
        // The map counts levels from 0.
        var mapProgress = new MapProgressData(_levelNumber - 1, levelLocations.levelsAmountInLocation, levelLocations.locations.ToArray(), levelMarks);
        Screens.ShowScreen(ModuleScreenKey.MainMenu, new MainMenuScreenData(EconomicSystem.MoneyAmount, mapProgress));
    }

    public void ShowInGameScreen()
    {
        inGameScreenData = new InGameScreenData(_levelNumber);
        Screens.ShowScreen(ModuleScreenKey.Ingame, inGameScreenData);
    }

    public void ShowLoseScreen()
    {
        Screens.HideScreen(ModuleScreenKey.Ingame);
        Screens.ShowScreen(ModuleScreenKey.LoseMenu, new LoseScreenData(_levelNumber));
    }

    public void ShowShopScreen()
    {
        ScenesLoader.Instance.LoadShopScene();
    }

    public void OnExitShop()
    {
        ScenesLoader.Instance.LoadNextLevel();
    }

    public void ShowUI(string screenKey)
    {
        if (screenKey == ModuleScreenKey.Dialog)
            Screens.ShowDialogScreen(default);
        else
            Screens.ShowScreen(screenKey, null);
    }

    public void UpdateUILevelNumberLabelText(int levelNumber)
    {
        _levelNumber = levelNumber;
    }

    /// <summary>
    /// Continue is paid with a rewarded video; the level goes on once the reward is given.
    /// </summary>
    private void OnLoseScreenContinue()
    {
        Module.MarketingSDK.AdsManager.AttemptShowAd(Module.MarketingSDK.AdType.RewardedVideo, this, () =>
        {
            Screens.HideScreen(ModuleScreenKey.LoseMenu);
            GameManager.Instance.ContinueGameAfterLose();
        });
    }

    private void OnLoseScreenNoThanks()
    {
        HitMasters3D.Services.Get<Game.Services.IEventProvider>().RaiseEvent(new HitMasters3D.Commands.OnLoseScreenNoThanksButtonClickedEvent());
        LHelper.RestartGame();
    }
}
