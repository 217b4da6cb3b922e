/*
 * Drives the UI and player-control state through a level's life cycle by reacting to static events
 * from the level loader, the active platform's target list and the level state machine. A scene
 * load refreshes the enemy list and shows either the first-frame screen or the in-game screen. A
 * level begin sets the level label, control mode and joystick, and then starts a boss level or
 * sets the player running. A late win adds the screen's money to saved ad revenue before moving
 * on, and a loss switches input to view-only and shows the lose screen. Handlers use UIManager,
 * PlayerController, PlayerControlController and HapticManager singletons, so those must exist
 * before these events fire.
 */
using UnityEngine;
using HitMasters3D.Model;
using HitMasters3D.Service;
using Controller;
using Services.Saving;
using Controller.Player;
using Publisher;

namespace HitMasters3D.Manager
{
    public partial class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        private InGameScreenData _inGameScreenData;

        /// <summary>
        /// The first instance becomes the singleton; any later copy destroys its whole GameObject.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        private void OnEnable()
        {
            LevelLoaderController.Loading += OnLoading;
            LevelLoaderController.OnSceneLoaded += OnSceneLoaded;
            LevelLoaderController.OnSceneUnloading += OnSceneUnloading;

            ActivePlatformTargetsList.SomethingChanged += OnActivePlatformTargetsListChanged;

            LevelStatesManager.Begin += OnLevelBegin;
            LevelStatesManager.LateWin += OnLevelLateWin;
            LevelStatesManager.Lose += OnLevelLose;
        }


        private void OnDisable()
        {
            LevelLoaderController.Loading -= OnLoading;
            LevelLoaderController.OnSceneLoaded -= OnSceneLoaded;
            LevelLoaderController.OnSceneUnloading -= OnSceneUnloading;
            
            ActivePlatformTargetsList.SomethingChanged -= OnActivePlatformTargetsListChanged;

            LevelStatesManager.Begin -= OnLevelBegin;
            LevelStatesManager.LateWin -= OnLevelLateWin;
            LevelStatesManager.Lose -= OnLevelLose;
        }

        private void OnLoading() =>
            ShowPlayerControlScreen();

        private void OnSceneLoaded()
        {
            // The loaded level's enemies have appeared.
            AppearingEnemyGenerator.Enemies.Clear();
            // The static list is cleared first so enemies from the previous scene do not stay in
            // it.
            AppearingEnemyGenerator.Enemies.AddRange(FindObjectsOfType<HitMasters3D.Presenter.EnemyPresenter>());

            // An active level waits on the first-frame screen and needs UIManager switched back
            // on, because OnSceneUnloading turned it off; other levels go straight to the in-game
            // screen.
            if (_localLevelIndexService.IsActiveLevel())
            {
                UIManager.Instance.gameObject.SetActive(true);
                UIManager.Instance.ShowFirstFrameScreen();
            }
            else
            {
                ShowInGameScreen();

                if (_localLevelIndexService.IsActiveBossLevel(out BossLevelType bossLevelType))
                {
                    _localLevelIndexService.StartActiveBossLevel(bossLevelType);
                }
            }
        }

        /// <summary>
        /// Scene build index 0 gets no level label. Haptics stay off while the control screen
        /// shows, and OnLevelBegin switches them back on.
        /// </summary>
        private void ShowPlayerControlScreen()
        {
            if (LevelLoaderController.Instance.activeScene.buildIndex != 0)
                UIManager.Instance.UpdateUILevelNumberLabelText(_localLevelIndexService.GetLevelNumber());

            UIManager.Instance.ShowControlScreen();

            PlayerControlController.Instance.JoystickPannel = UIManager.Instance.joystickPanel;
            HapticManager.Instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the UI only for active levels, which matches the re-enable in OnSceneLoaded.
        /// </summary>
        private void OnSceneUnloading()
        {
            if (_localLevelIndexService.IsActiveLevel())
                UIManager.Instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Label, UI animation and screen are set before the control mode. Active levels and boss
        /// levels enable the world-space joystick, and any other level sets the player's movement
        /// to Run.
        /// </summary>
        private void OnLevelBegin()
        {
            int buildIndex = LevelLoaderController.Instance.activeScene.buildIndex;

            if (buildIndex != 0)
            {
                UIManager.Instance.UpdateUILevelNumberLabelText(_localLevelIndexService.ProvideLevelNumber());
            }

            UIManager.Instance.levelChangeAnimationController.ReturnOldValue();
            
            ShowInGameScreen();
            
            if (buildIndex != 0)
                PlayerController.Instance.OnLevelBegin();

            // Input throws again; a lost level left it view-only.
            PlayerControlController.Instance.Mode = PlayerControlMode.Control;

            if (_localLevelIndexService.IsActiveLevel())
            {
                PlayerControlController.Instance.WorldSpaceJoystickEnabled = true;
                PlayerControlController.Instance.Mode = PlayerControlMode.Control;
            }
            else
            {
                PlayerControlController.Instance.JoystickPannel = UIManager.Instance.joystickPanel;

                if (_localLevelIndexService.IsActiveBossLevel(out BossLevelType bossLevelType))
                {
                    PlayerControlController.Instance.Mode = PlayerControlMode.Control;
                    PlayerControlController.Instance.WorldSpaceJoystickEnabled = true;
                    _localLevelIndexService.StartActiveBossLevel(bossLevelType);
                }
                else
                    PlayerController.Instance.player.GetComponent<Movement>().MovementState = States.Run;
            }

            HapticManager.Instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// The progress slider starts as dim, translucent black with its fill hidden until the
        /// target list first changes.
        /// </summary>
        private void ShowInGameScreen()
        {
            UIManager.Instance.ShowInGameScreen();

            UIManager.Instance.moneyDisplayView.gameObject.SetActive(true);
            UIManager.Instance.LevelSlider.color = new Color(0, 0, 0, 0.4f);
            UIManager.Instance.LevelSlider.gameObject.SetActive(true);
            UIManager.Instance.LevelSliderFill.SetActive(false);
        }

        private void OnActivePlatformTargetsListChanged()
        {
            // The value is the share of targets still unhit; with 2 of 8 hit it is 1 − 2/8 = 0.75.
            UIManager.Instance.LevelSlider.value = 1.0f - (float)ActivePlatform.Instance.HittedTargetAmount / ActivePlatform.Instance.ActivePlatformTargets.Amount;

            // A value of exactly 1, meaning nothing is hit yet, hides the slider; otherwise it
            // turns opaque and shows its fill.
            if (UIManager.Instance.LevelSlider.value == 1.0f)
                UIManager.Instance.LevelSlider.gameObject.SetActive(false);
            else
            {
                UIManager.Instance.LevelSlider.color = new Color(255, 255, 255, 1f);
                UIManager.Instance.LevelSliderFill.SetActive(true);
            }

        }

        private void OnLevelLateWin()
        {
            _inGameScreenData = UIManager.Instance.inGameScreenData;

            var gameData = SavingSystem.LoadGameData();
            // The saved ad revenue grows by this level's money but is capped at the rare asset's
            // adRevenue; saved 30 plus 50 with a cap of 60 stores 60, while saved 10 plus 20
            // stores 30.
            int adRevenue = gameData.adRevenue + _inGameScreenData.money;

            gameData.adRevenue = adRevenue >= BaseGlobalConstantAssetsData.Instance.rare.adRevenue
                ? BaseGlobalConstantAssetsData.Instance.rare.adRevenue
                : gameData.adRevenue + _inGameScreenData.money;

            // The game data is saved before GoToNextLevel runs.
            SavingSystem.SaveGameData(gameData);

            GoToNextLevel();
        }

        private void OnLevelLose()
        {
            if (LevelLoaderController.Instance.fadeSystem.enabled)
                LevelLoaderController.Instance.fadeSystem.enabled = false;
            
            // ViewInput stops throwing while the lose screen is up, and OnLevelBegin restores
            // Control.
            PlayerControlController.Instance.Mode = PlayerControlMode.ViewInput;

            UIManager.Instance.ShowLoseScreen();
        }

        public void OpenShop()
        {
            UIManager.Instance.ShowShopScreen();
        }

        /// <summary>
        /// Clears the preview flag that matches the previewed weapon type (Knife or AK47) before
        /// interaction with the previewer is turned off.
        /// </summary>
        public void ExitShop()
        {
            UIManager.Instance.ShowControlScreen();

            if(UIManager.Instance.Inventory.ViewPreviewer.currentWeapon is Model.Knife)
                PlayerController.Instance.player.isMoneyPreview = false;
            else if (UIManager.Instance.Inventory.ViewPreviewer.currentWeapon is Model.AK47)
                PlayerController.Instance.player.isAKPreview = false;

            UIManager.Instance.Inventory.ViewPreviewer.DisableInteraction();
            UIManager.Instance.OnExitShop();
        }

        /// <summary>
        /// The player is restored before the in-game screen returns and the level state goes back
        /// to Begin.
        /// </summary>
        public void ContinueGameAfterLose()
        {
            PlayerController.Instance.ContinueGameLeftPrereviousState();

            UIManager.Instance.ShowInGameScreen();
            LevelStatesManager.SetState(LevelState.Begin);
        }
    }
}
