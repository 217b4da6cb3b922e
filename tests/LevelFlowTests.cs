/*
 * Drives the game through whole flows in the test host: booting from the boot scene, loading a
 * level, starting it with a first touch, clearing platforms to win, and dying to lose, then
 * continuing or restarting. Most tests start with BootRecordingStates or Boot and then FirstTouch.
 * They then advance frames through Host until a condition holds, so each assertion depends on the
 * frames run before it. _states keeps the order of scene and level events, which later assertions
 * search as a comma-joined string or count. Lose and WaitForRestart are shared by the lose tests,
 * and each flow ends by requiring Errors to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Game.Services;
using HitMasters3D;
using HitMasters3D.Commands;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using Module.Ui;
using Services.Saving;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's spine, played through the start's scenes: boot, level load, begin, win, lose.
    /// </summary>
    public class LevelFlowTests : GameTest
    {
        /// <summary>
        /// Names of the scene and level events in the order they were raised. It is an instance
        /// field, and xUnit creates a new instance for every test, so each test starts with an
        /// empty list.
        /// </summary>
        private readonly List<string> _states = new List<string>();

        private static UiScreenManager Screens => UiScreenManager.Instance;

        /// <summary>
        /// Boots the game as Boot does, recording the scene and level states from the boot scene on.
        /// </summary>
        private void BootRecordingStates()
        {
            // The test scenes are registered with the host before the boot scene is loaded by
            // name.
            Scenes.Register();
            SceneManager.LoadScene(Scenes.Boot);
            // The handlers are attached only after LoadScene returns, yet the first recorded state
            // is expected to be Loading, so that event is raised later than this call.
            SceneStateManager.Loading += () => _states.Add("Loading");
            SceneStateManager.Loaded += () => _states.Add("Loaded");
            LevelStatesManager.Begin += () => _states.Add("Begin");
            LevelStatesManager.Win += () => _states.Add("Win");
            LevelStatesManager.LateWin += () => _states.Add("LateWin");
            LevelStatesManager.Lose += () => _states.Add("Lose");
            LevelStatesManager.LoadNextLevel += () => _states.Add("LoadNextLevel");
            // Returns only once Stage_1 is the loaded level, so every caller starts on the first
            // level.
            WaitForLevel("Stage_1");
        }

        [Fact]
        public void TheStartPlaysItsSessionToTheEnd()
        {
            // Runs the start's own session; a result of 0 with no logged errors means it played
            // through.
            Assert.Equal(0, Program.Main());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ASavedLevelFromLoadToBeginToWin_TheMapShowsTheLevelAtEachLoad()
        {
            // Set before booting, so level 8 is the one that loads.
            SaveManager.Settings.Level = 8;
            BootRecordingStates();
            Assert.Equal("Loading", _states.First());
            Assert.Equal("Loaded", _states.Last());
            Assert.True(Screens.IsScreenActive(ModuleScreenKey.PlayerControl));
            Assert.Equal("3", MapLevel());    // level 8 is the third of its location of 5
            // Counts BeginLevelEvent through the event provider to check that the first touch
            // raises it exactly once.
            int begun = 0;
            HitMasters3D.Services.Get<IEventProvider>().Subscribe<BeginLevelEvent>(() => begun++);

            FirstTouch();
            Assert.Equal(LevelState.Begin, LevelStatesManager.State);
            Assert.Equal(1, begun);
            // The in-game progress bar shows the absolute level number, 8, unlike the map, which
            // shows the position within the location.
            Assert.Equal("8", Host.Get<UnityEngine.UI.Text>(Screens.GetActiveScreen<InGameScreen>(ModuleScreenKey.Ingame), "progressBarLvlNum").text);
            // Beginning the level also hides the main menu, within the given limit.
            Assert.True(Host.RunUntil(() => !Screens.IsScreenActive(ModuleScreenKey.MainMenu), 10));

            // Both platforms cleared: each pays once; the level is won and the next one loads.
            var manager = PlatformsManager.Instance;
            // Only the first platform is cleared here, so its 50 is paid but the level is not yet
            // won.
            manager.ClearActiveOrNextPlatformTargets();
            Host.Frames(5);
            Assert.Equal(50, EconomicSystem.MoneyAmount);
            Assert.False(Global().Config.IsPlayerWinState);
            manager.ClearActiveOrNextPlatformTargets();
            // Clearing the second platform wins the level; money rises from 50 to 150, so that
            // platform paid 100.
            Assert.True(Host.RunUntil(() => LevelStatesManager.State == LevelState.LoadNextLevel, 30));
            Host.Frames(5);
            Assert.Equal(150, EconomicSystem.MoneyAmount);
            // LateWin is raised after Win; its first listener, the game manager, moves on to the next level.
            Assert.Contains("Begin,Win,LoadNextLevel,Loading,Loading,LateWin", string.Join(",", _states));
            // The saved revenue matches the money earned, and the saved level advances from 8 to
            // 9.
            Assert.Equal(150, SavingSystem.LoadGameData().adRevenue);
            Assert.Equal(9, SaveManager.Settings.Level);

            // The next level is Stage_2, and the map moves one place on, from 3 to 4.
            WaitForLevel("Stage_2");
            Assert.Equal((int)SceneState.Stage_2, DataManager.Data.Player.CurrentScene);
            Assert.Equal("4", MapLevel());
            Assert.Empty(Errors);
        }

        private static HitMasters3D.Configs.Global Global() => HitMasters3D.Configs.Global.Instance;

        /// <summary>
        /// Reads the map's level text through private fields: the main menu screen, then its
        /// mapProgressComponent, then currentLevelNumText. The main menu must be the active screen.
        /// </summary>
        private static string MapLevel() => Host.Get<UnityEngine.UI.Text>(Host.Get<HitMasters3D.Component.MapProgressComponent>(
            Screens.GetActiveScreen<MainMenuScreen>(ModuleScreenKey.MainMenu), "mapProgressComponent"), "currentLevelNumText").text;

        [Fact]
        public void PlatformsCountTheirTargets_TheNearestUnder100IsActive_AndPayOnce()
        {
            // Builds a minimal scene by hand instead of booting: one player at the origin and two
            // platforms.
            PlatformPresenter near = null, far = null;
            int cleared = 0;
            // PlatformCleared is static, so this counter sees every clear in the test.
            PlatformsManager.PlatformCleared += () => cleared++;
            Host.Build(() =>
            {
                new GameObject("Global").AddComponent<HitMasters3D.Configs.Global>();
                new GameObject("GameManager").AddComponent<GameManager>();
                var player = Scenes.Player(Vector3.zero);
                // The payouts 30 and 70 match the money asserted later: 30 after near is cleared,
                // then 30 + 70 = 100 after far. Near gets two trailing values and far one,
                // matching the two targets and one target asserted below.
                near = Scenes.Platform(50f, 30, -1f, 1f);
                far = Scenes.Platform(150f, 70, 0f);
                var manager = new GameObject("PlatformsManager").AddComponent<PlatformsManager>();
                // Far is listed first, so the active platform is chosen by distance and not by
                // list order.
                Host.Set(manager, "platforms", new List<PlatformPresenter> { far, near });
                Host.Set(manager, "platformsTestInEditor", new List<PlatformPresenter>());
                Host.Set(manager, "playerPresenter", player);
                new GameObject("TouchPad").AddComponent<HitMasters3D.Input.TouchPad>();
                Host.Set(new GameObject("Root").AddComponent<Root>(), "playerPresenter", player);
            });
            Host.Frames(2);
            var platforms = PlatformsManager.Instance;
            // Near, at 50, is under the 100 limit; far, at 150, is not.
            Assert.Same(near, platforms.ActivePlatform);
            Assert.Equal(2, near.TargetsAmount);
            Assert.Equal(2, near.AcceptableTargetsAmount);
            Assert.Equal(1, far.TargetsAmount);
            // The static total across platforms is 2 + 1 = 3.
            Assert.Equal(3, PlatformsManager.TargetsAmount);

            // A target more than 8 units behind the player is no longer counted.
            var enemy = near.Targets[0].Transform;
            // With the player at the origin, z = -9 puts this target more than 8 units behind.
            enemy.position = new Vector3(-1f, 0f, -9f);
            Host.Frame();
            Assert.Equal(1, near.TargetsAmount);

            // Kills every target, including the one moved behind the player.
            foreach (var target in near.Targets)
                ((CharacterPresenter)target).Kill();
            Host.Frames(3);
            Assert.Equal(30, EconomicSystem.MoneyAmount);
            Assert.Equal(1, cleared);
            // Once near is cleared nothing is active, because far lies beyond 100; near itself is
            // deactivated.
            Assert.Null(platforms.ActivePlatform);
            Assert.False(near.gameObject.activeSelf);

            // The far platform is the next one: cleared and paid here, not again by Update.
            platforms.ClearActiveOrNextPlatformTargets();
            Host.Frames(3);
            // 30 from near plus 70 from far; no second payment follows for far, and the manager
            // reports itself cleared.
            Assert.Equal(100, EconomicSystem.MoneyAmount);
            Assert.True(platforms.IsCleared);
        }

        [Fact]
        public void TheLoaderReportsProgressAndLoadedOnceTheLoadIsDone()
        {
            // A boot scene holding only the loader and the scene state manager, with a single
            // Stage_1 to load.
            var progress = new List<float>();
            int loaded = 0;
            Host.RegisterScene(Scenes.Boot, 0, () =>
            {
                var root = new GameObject("Game", typeof(DontDestroyOnLoadRootSdk));
                // The loader is given the full list of scene names from Scenes.
                Host.Set(Scenes.Child(root, "ScenesLoader").AddComponent<ScenesLoader>(), "sceneNames", new List<string>(Scenes.SceneNames));
                Scenes.Child(root, "SceneStateManager", typeof(SceneStateManager));
            });
            Host.RegisterScene("Stage_1", (int)SceneState.Stage_1, () => new GameObject("Level"));
            SceneManager.LoadScene(Scenes.Boot);
            // Attached after LoadScene returns, so it records only the progress reported from then
            // on.
            ScenesLoader.Instance.SceneLoadingAsyncProgressChanged += (operation, value) => progress.Add(value);
            SceneStateManager.Loaded += () => loaded++;

            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Stage_1", 30));
            Host.Frames(10);
            // Progress never goes down: the sorted list must equal the list as recorded.
            Assert.Equal(progress.OrderBy(value => value), progress);
            Assert.Equal(1f, progress.Last());
            // The engine's sceneLoaded and the loader's SceneLoaded map to Loaded, and Update once more.
            Assert.Equal(3, loaded);
            // The loaded scene's index is stored as the player's current scene.
            Assert.Equal((int)SceneState.Stage_1, DataManager.Data.Player.CurrentScene);
        }

        [Fact]
        public void AKillSlowsTimeFor2RealSeconds_ANewKillRestartsThem()
        {
            // Only Global and the events manager are built, so the time scale changes here come
            // from kill events alone.
            Host.Build(() =>
            {
                new GameObject("Global").AddComponent<HitMasters3D.Configs.Global>();
                new GameObject("GameEventsManager").AddComponent<GameEventsManager>();
            });
            Host.Frame();
            var events = HitMasters3D.Services.Get<IEventProvider>();
            events.RaiseEvent(new OnSceneLoadedEvent());
            events.RaiseEvent(new OnPlayerKilledEvent());
            // 90 frames at 1/60 s is 1.5 s, so the 2-second slow-down is still running.
            Host.Frames(90, 1f / 60f);
            Assert.Equal(0.3f, Time.timeScale);
            // This second kill restarts the window. After 1.5 s more, 3 s have passed since the
            // first kill but only 1.5 s since this one, so time is still slowed.
            events.RaiseEvent(new OnPlayerKilledEvent());
            Host.Frames(90, 1f / 60f);
            Assert.Equal(0.3f, Time.timeScale);
            // 40 more frames take the total to about 2.17 s since the second kill, so time is back
            // to 1 and the fixed step back to 0.02.
            Host.Frames(40, 1f / 60f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
        }

        /// <summary>
        /// The player of the first level is struck down once the level has begun; the lose screen shows.
        /// </summary>
        private static (PlayerPresenter, LoseScreen) Lose()
        {
            // Kills the current player with a head hit by a character and waits for the lose
            // screen to appear.
            var player = GameManager.Instance.PlayerPresenter;
            player.ProcessBecomingUnmovable(BodyPart.Type.Head, BodyPart.Person.Character);
            Assert.True(Host.RunUntil(() => Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 10));
            return (player, Screens.GetActiveScreen<LoseScreen>(ModuleScreenKey.LoseMenu));
        }

        /// <summary>
        /// Runs until the level has reloaded: a new player stands in it and the loading page is gone.
        /// </summary>
        private static void WaitForRestart(PlayerPresenter dead)
        {
            // Waits in real time for the level to reload, which is complete when a player other
            // than the dead one exists.
            Assert.True(Host.RunUntil(() => GameManager.Instance.PlayerPresenter != dead && GameManager.Instance.PlayerPresenter != null, 1200, realTime: true));
            WaitForLevel("Stage_1");
        }

        private static void Click(AnimatedScreen screen, string button) =>
            Host.Click(Host.Get<UnityEngine.UI.Button>(screen, button).gameObject);

        [Fact]
        public void ALose_SlowsTimeUntilTheLoseScreen_NoThanksRestarts()
        {
            BootRecordingStates();
            FirstTouch();
            int noThanks = 0;
            HitMasters3D.Services.Get<IEventProvider>().Subscribe<OnLoseScreenNoThanksButtonClickedEvent>(() => noThanks++);

            var player = GameManager.Instance.PlayerPresenter;
            // The slow-down applies at once and scales the fixed step too: 0.02 × 0.3 = 0.006.
            player.ProcessBecomingUnmovable(BodyPart.Type.Head, BodyPart.Person.Character);
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal(0.006f, Time.fixedDeltaTime, 4);

            // The fail state turns the level lost: normal time again, view-only input, lose screen.
            Host.Frames(2);
            Assert.Equal(LevelState.Lose, LevelStatesManager.State);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
            Assert.Equal(Controller.Player.PlayerControlMode.ViewInput, Controller.Player.PlayerControlController.Instance.Mode);
            Assert.True(Host.RunUntil(() => Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 10));
            // The Lose state is recorded exactly once for this single death.
            Assert.Single(_states, state => state == "Lose");

            // No Thanks raises its event once and then reloads the level.
            Click(Screens.GetActiveScreen<LoseScreen>(ModuleScreenKey.LoseMenu), "noThanksButton");
            Assert.Equal(1, noThanks);
            WaitForRestart(player);
            Assert.False(GameManager.Instance.PlayerPresenter.IsDead);
            Assert.Equal("Stage_1", SceneManager.GetActiveScene().name);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheRestartButton_ReloadsTheLevelAsNew_ItsFirstTapThrows_ALaterDeathShowsAFreshLoseScreen()
        {
            // Boots without recording states, since this test only checks screens and objects.
            Boot();
            FirstTouch();
            var (player, lose) = Lose();
            var restart = Host.Get<UnityEngine.UI.Button>(lose, "restartButton");
            // The restart button appears only after a wait, up to the given limit, so the test
            // waits for it before clicking.
            Assert.True(Host.RunUntil(() => restart.gameObject.activeSelf, 600));
            Host.Click(restart.gameObject);
            WaitForRestart(player);

            Assert.False(Screens.IsScreenActive(ModuleScreenKey.LoseMenu));
            Assert.True(Screens.IsScreenActive(ModuleScreenKey.PlayerControl));
            Assert.True(Screens.IsScreenActive(ModuleScreenKey.MainMenu));
            // The reload resets hard-mode health to its maximum.
            Assert.Equal(GameManager.MaxPlayerHealth, GameManager.HardModePlayerHealth);
            FirstTouch();
            Assert.Equal(LevelState.Begin, LevelStatesManager.State);
            // The first tap after the restart throws exactly one object.
            Assert.Single(Object.FindObjectsOfType<ThrowingObjectPresenter>());

            var (_, again) = Lose();
            // The second death builds a new lose screen instead of reusing the old one. Its timer
            // is partly filled and it offers Continue again.
            Assert.NotSame(lose, again);
            Host.Frame();
            Assert.InRange(Host.Get<UnityEngine.UI.Image>(again, "timerImage").fillAmount, 0.01f, 0.99f);
            Assert.True(Host.Get<UnityEngine.UI.Button>(again, "continueButton").gameObject.activeSelf);
            Assert.Empty(Errors);
        }

        [Fact]
        public void Continue_TheLevelGoesOn_TheEnemiesStrikeAgain_ASecondDeathShowsTheLoseScreen_ClearingWins()
        {
            BootRecordingStates();
            FirstTouch();
            var (player, lose) = Lose();
            // Continue keeps the level running in the Begin state and revives the same player.
            Click(lose, "continueButton");
            Assert.True(Host.RunUntil(() => !Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 10));
            Assert.Equal(LevelState.Begin, LevelStatesManager.State);
            Assert.False(player.IsDead);

            // The platform's enemies come back and strike the player down.
            Assert.True(Host.RunUntil(() => Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 3000));
            Assert.True(player.IsDead);
            // The second death leaves hard-mode health at or below zero, and Lose is recorded a
            // second time.
            Assert.True(GameManager.HardModePlayerHealth <= 0f);
            Assert.Equal(2, _states.Count(state => state == "Lose"));
            var again = Screens.GetActiveScreen<LoseScreen>(ModuleScreenKey.LoseMenu);
            Assert.NotSame(lose, again);
            // The new screen's countdown has started, so its timer fill is above zero.
            Assert.True(Host.Get<UnityEngine.UI.Image>(again, "timerImage").fillAmount > 0f);

            Click(again, "continueButton");
            Assert.True(Host.RunUntil(() => !Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 10));
            // After the second continue, clearing both platforms still wins the level.
            PlatformsManager.Instance.ClearActiveOrNextPlatformTargets();
            Host.Frames(5);
            PlatformsManager.Instance.ClearActiveOrNextPlatformTargets();
            Assert.True(Host.RunUntil(() => LevelStatesManager.State == LevelState.LoadNextLevel, 30));
            Assert.Empty(Errors);
        }
    }
}
