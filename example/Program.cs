// The start: loads the boot scene as the engine would, then plays one short session through the
// game's own code, feeding touches and running frames; each step is printed.
using System;
using System.IO;
using System.Linq;
using HitMasters3D;
using HitMasters3D.Input;
using HitMasters3D.Manager;
using HitMasters3D.Presenter;
using HitMasters3D.Model;
using Module.Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Frame budget for waits that span a scene load; WaitForLevel and the restart wait both
        /// use it with realTime set.
        /// </summary>
        private const int LoadFrames = 1200;

        /// <summary>
        /// Runs the whole session in order, each stage waiting on the one before. Any Expect that
        /// fails throws and ends Main, so reaching the return means every step happened.
        /// </summary>
        public static int Main()
        {
            // A fresh device: the session starts at level 1 with no saved items, holding the money
            // the shop step spends.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-start");
            if (Directory.Exists(Application.persistentDataPath))
                Directory.Delete(Application.persistentDataPath, true);
            PlayerPrefs.DeleteAll();
            PlayerStats.AddMoney(99999);
            // Registering must come before the boot load below, since it supplies the builders for
            // the boot and level scenes and the assets they read.
            Scenes.Register();

            Step("Boot: loading the boot scene");
            SceneManager.LoadScene(Scenes.Boot);
            // Starting below any real progress makes the first report always print.
            float shownProgress = -1f;
            // The handler is attached only after the boot scene is loaded, because the
            // ScenesLoader it hangs on is built by that scene.
            ScenesLoader.Instance.SceneLoadingAsyncProgressChanged += (operation, progress) =>
            {
                // A report prints only when it moves at least 0.3 past the last printed one,
                // reaches 1, or drops back for a new load. After 0.1, a 0.3 is skipped, 0.45
                // prints, and 1 prints; a repeat of the same value never prints.
                if (progress == shownProgress || (progress > shownProgress && progress - shownProgress < 0.3f && progress < 1f)) return;
                shownProgress = progress;
                var page = Screens.GetActiveScreen<LoadingPageScreen>(ModuleScreenKey.Loading);
                Step($"Loading {progress:P0}; loading page shown: {page != null}");
            };
            // Every balance change is printed, so the shop purchase below shows up as a money
            // line.
            EconomicSystem.MoneyAmountChanged += amount => Step($"Money: {amount}");

            // Hooked before play, so the clearing of each platform and the win are printed as they
            // happen.
            PlatformsManager.PlatformCleared += () => Step("Platform cleared");
            LevelStatesManager.Win += () => Step("Level won");

            WaitForLevel("Stage_1");
            Step($"Control screen waits for the first touch: {Screens.IsScreenActive(ModuleScreenKey.PlayerControl)}");
            Step($"Main menu: money {Text<MainMenuScreen>(ModuleScreenKey.MainMenu, "moneyAmountText")}, map at level {MapLevel()}");

            // Leaving the shop loads Stage_1 again, so the level is waited for again before any
            // throw.
            VisitShop();
            WaitForLevel("Stage_1");

            // Subscribed only now, after the shop, so the barrel's explosion is reported during
            // the throws that follow.
            GameEventsManager.Instance.Explosion += explosible => Step("Barrel explodes");
            ThrowAtBarrel();
            ThrowAtEnemies();
            // With the enemies down, up to 600 frames are allowed for the level state to reach
            // LoadNextLevel.
            Expect(Host.RunUntil(() => LevelStatesManager.State == LevelState.LoadNextLevel, 600), "the level is won");
            Step("Level won: the next level loads");

            WaitForLevel("Stage_2");
            Step($"Main menu: map at level {MapLevel()}");
            // This single tap begins the second level. Nothing more is aimed, so the next wait
            // lasts until the lose screen shows, up to 3000 frames.
            Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
            Step($"Level {Text<InGameScreen>(ModuleScreenKey.Ingame, "progressBarLvlNum")} begins; the enemies come");
            Expect(Host.RunUntil(() => Screens.IsScreenActive(ModuleScreenKey.LoseMenu), 3000), "the player is killed");
            Step($"Lose screen: level {Text<LoseScreen>(ModuleScreenKey.LoseMenu, "levelNumText")}");

            var lose = Screens.GetActiveScreen<LoseScreen>(ModuleScreenKey.LoseMenu);
            var restart = Host.Get<Button>(lose, "restartButton");
            // The restart button is built hidden, so its becoming active marks the end of the lose
            // screen's countdown.
            Expect(Host.RunUntil(() => restart.gameObject.activeSelf, 600), "the countdown ends");
            Step("Countdown over: restart shows; restart");
            // Kept to detect the reload, which is done once GameManager holds a different player
            // presenter.
            var deadPlayer = GameManager.Instance.PlayerPresenter;
            Host.Click(restart.gameObject);
            Expect(Host.RunUntil(() => GameManager.Instance.PlayerPresenter != deadPlayer, LoadFrames, realTime: true), "the level reloads");
            WaitForLevel("Stage_2");
            Step($"Level restarted: control screen shown: {Screens.IsScreenActive(ModuleScreenKey.PlayerControl)}, lose screen shown: {Screens.IsScreenActive(ModuleScreenKey.LoseMenu)}, player health {GameManager.HardModePlayerHealth}");
            Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
            // Two frames let the tap's throw start before the knives are counted.
            Host.Frames(2);
            Step($"Touch: level {Text<InGameScreen>(ModuleScreenKey.Ingame, "progressBarLvlNum")} begins; knives flying: {UnityEngine.Object.FindObjectsOfType<ThrowingObjectPresenter>().Length}");

            Step("Session over");
            return 0;
        }

        /// <summary>
        /// The main menu's shop button opens the shop scene: a random common weapon is bought with
        /// money and selected, then the exit button leads back to the level.
        /// </summary>
        private static void VisitShop()
        {
            // Opens the shop from the main menu. The weapons tab is looked up next, and its buy
            // button is polled until interactable, for up to 120 frames.
            Host.Click(Host.Get<Button>(Screens.GetActiveScreen<MainMenuScreen>(ModuleScreenKey.MainMenu), "shopButton").gameObject);
            var tab = UnityEngine.Object.FindObjectOfType<CommonTabPresenter>();
            var buy = Host.Get<Button>(tab, "unlockRandomWithMoneyButton");
            Expect(Host.RunUntil(() => buy.interactable, 120), "the shop opens");
            Step($"Shop: money {EconomicSystem.MoneyAmount}, a random common weapon costs {Host.Get<Text>(tab, "unlockRandomWithMoneyAmountText").text}");
            // The count before buying lets the wait below see the purchase as one more unlocked
            // item.
            int unlocked = SaveManager.Settings.WeaponItemsData.Count(item => item.IsUnlocked);
            Host.Click(buy.gameObject);
            Expect(Host.RunUntil(() => SaveManager.Settings.WeaponItemsData.Count(item => item.IsUnlocked) > unlocked, 300), "a weapon unlocks");
            // The purchase is taken to be the last unlocked item in WeaponItemsData order.
            var bought = SaveManager.Settings.WeaponItemsData.Last(item => item.IsUnlocked);
            Step($"Bought: {bought.name}; money {EconomicSystem.MoneyAmount}, the next one costs {Host.Get<Text>(tab, "unlockRandomWithMoneyAmountText").text}");
            // Single throws unless exactly one item presenter on the tab shows the bought item.
            Host.PointerDown(tab.GetComponentsInChildren<ItemPresenter>().Single(item => item.Data == bought).gameObject, Vector2.zero);
            Step($"Tapped {bought.name}: the selected weapon is {ItemsManager.SelectedItem.name}");
            Host.Click(UnityEngine.Object.FindObjectOfType<ExitButton>().gameObject);
            Step("Shop exit: back to the level");
        }

        private static UiScreenManager Screens => UiScreenManager.Instance;

        private static void Step(string text) => Console.WriteLine("== " + text);

        /// <summary>
        /// Turns a failed wait into an InvalidOperationException naming the awaited event, which
        /// ends the session.
        /// </summary>
        private static void Expect(bool done, string what)
        {
            if (!done)
                throw new InvalidOperationException("The session stopped: " + what + " did not happen.");
        }

        /// <summary>
        /// Reads the text of the named Text field on the active screen of type T under key.
        /// </summary>
        private static string Text<T>(string key, string field) where T : AnimatedScreen =>
            Host.Get<Text>(Screens.GetActiveScreen<T>(key), field).text;

        /// <summary>
        /// Reads the level number shown by the main menu's map progress component.
        /// </summary>
        private static string MapLevel() =>
            Host.Get<Text>(Host.Get<HitMasters3D.Component.MapProgressComponent>(Screens.GetActiveScreen<MainMenuScreen>(ModuleScreenKey.MainMenu), "mapProgressComponent"), "currentLevelNumText").text;

        private static void WaitForLevel(string scene)
        {
            // Both must hold: the named scene is active and the loading screen is gone.
            Expect(Host.RunUntil(() => SceneManager.GetActiveScene().name == scene && !Screens.IsScreenActive(ModuleScreenKey.Loading), LoadFrames, realTime: true), scene + " loads");
            // Two more frames let the fresh scene's objects run before the level number is read.
            Host.Frames(2);
            Step($"{scene} loaded: level {SaveManager.Settings.Level}");
        }

        /// <summary>
        /// A tap on the control screen's touch pad at a screen point.
        /// </summary>
        private static void Touch(Vector2 position)
        {
            var pad = Host.Get<TouchPad>(Screens.GetActiveScreen<PlayerControlScreen>(ModuleScreenKey.PlayerControl), "touchpad");
            // Down and up at the same point, so the pad receives a tap with no drag.
            Host.PointerDown(pad.gameObject, position);
            Host.PointerUp(pad.gameObject, position);
        }

        /// <summary>
        /// The screen point to tap so that the knife, thrown from the mount point toward the aim
        /// point (the thrower's camera depth along the pointer's ray), passes through the target.
        /// </summary>
        private static Vector2 AimAt(Vector3 target)
        {
            var camera = Camera.main.transform;
            var mount = GameManager.Instance.PlayerPresenter.ThrowingSystem.MountPoint.position;
            var direction = (target - mount).normalized;
            float depth = Host.Get<ThrowingObjectData>(GameManager.Instance.PlayerPresenter, "throwingObject").cameraFarFlipPlane;
            // Distance along direction from the mount to the plane lying depth ahead of the
            // camera, so that mount + direction * along has camera depth exactly depth. With the
            // camera facing +z at z = -6, the mount at z = 0.5, depth 60 and direction straight
            // ahead, along = (60 - 6.5) / 1 = 53.5.
            float along = (depth - Vector3.Dot(mount - camera.position, camera.forward)) / Vector3.Dot(direction, camera.forward);
            // The aim point's screen position is the tap point. The pointer's ray through it meets
            // the depth plane at that same point, so the throw line from the mount runs through
            // the target.
            var point = Camera.main.WorldToScreenPoint(mount + direction * along);
            return new Vector2(point.x, point.y);
        }

        /// <summary>
        /// The first touch begins the level and throws at the barrel beside the first enemies.
        /// </summary>
        private static void ThrowAtBarrel()
        {
            // Stage_1 holds one barrel, beside the first platform.
            Touch(AimAt(UnityEngine.Object.FindObjectOfType<BarrelPresenter>().transform.position));
            Step($"First touch: level {Text<InGameScreen>(ModuleScreenKey.Ingame, "progressBarLvlNum")} begins; a knife flies at the barrel");
            // Sixty frames give the knife time to reach the barrel.
            Host.Frames(60);
        }

        /// <summary>
        /// Taps at each standing enemy until every one is down.
        /// </summary>
        private static void ThrowAtEnemies()
        {
            // At most 60 taps; each time the target is the first enemy not yet being destroyed.
            for (int taps = 0; taps < 60; taps++)
            {
                var enemy = UnityEngine.Object.FindObjectsOfType<EnemyPresenter>().FirstOrDefault(e => !e.IsDestroying);
                // Stops as soon as no standing enemy is found or the level has left the Begin
                // state.
                if (enemy == null || LevelStatesManager.State != LevelState.Begin)
                    return;

                Touch(AimAt(enemy.SensitivePart.position));
                string name = enemy.name;
                // Eighty frames per throw let the knife land before the enemy's health is printed.
                Host.Frames(80);
                Step($"Throw at {name}: health {enemy.HealthSystem.Health}{(enemy.IsDestroying ? ", killed" : "")}");
            }
            // Reached only when 60 taps leave an enemy standing while the level is still in Begin.
            throw new InvalidOperationException("The session stopped: the enemies were not killed.");
        }
    }
}
