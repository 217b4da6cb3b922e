/*
 * Tests each UI screen in isolation. Ui builds a UiScreenManager from a ViewsStorage asset holding
 * only the prefabs a test needs, plus dialog settings. The test then shows a screen with its data
 * and reads or clicks its private fields through Host. Ads, SoundAndHaptics and Loader add only
 * the singletons a screen calls into, and they run before the screen is shown. Hiding is animated,
 * so Gone runs frames until the manager stops reporting the screen as active. ViewsSorter's
 * ordering of shown views is tested separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using HitMasters3D.Component;
using HitMasters3D.Input;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using Module.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ScreensTests : GameTest
    {
        // The start's screen prefabs (its assets; scenes the tests register replace its own), the
        // assets at their paths and the boot scene's UiScreenManager.
        public ScreensTests() => Scenes.Register();

        /// <summary>
        /// Looks up a screen prefab by its key among those Scenes provides.
        /// </summary>
        static AnimatedScreen Prefab(string key) => Scenes.ScreenPrefabs[key];

        static UiScreenManager Ui(params AnimatedScreen[] prefabs)
        {
            // The storage is registered at ViewsStorage.AssetPath, where the manager loads it
            // from, so only the prefabs passed here can be shown.
            var storage = ScriptableObject.CreateInstance<ViewsStorage>();
            storage.animatorScreens = prefabs;
            Host.RegisterAsset(ViewsStorage.AssetPath, storage);
            var dialogs = ScriptableObject.CreateInstance<DialogScreenSettings>();
            // A single dialog entry, whose Head and Body texts the dialog test expects to see.
            Host.Set(dialogs, "dialogSettings", new[] { new DialogScreenSettings.Data { headerText = "Head", bodyText = "Body" } });
            Host.RegisterAsset(DialogScreenSettings.AssetPath, dialogs);
            UiScreenManager ui = null;
            Host.Build(() =>
            {
                var go = new GameObject("UiScreenManager");
                // Kept across scene loads, because some tests load scenes while the manager is in
                // use.
                Object.DontDestroyOnLoad(go);
                ui = go.AddComponent<UiScreenManager>();
                // Supplies the event system prefab; after building, EventSystem.current is
                // expected to be set.
                Host.Set(ui, "eventSystemPrefab", Host.Prefab("EventSystem").AddComponent<EventSystem>());
            });
            return ui;
        }

        static void Ads(bool continueAfterLose = true)
        {
            Host.Build(() => new GameObject("Ads", typeof(AdsStandIn), typeof(AdsManager)));
            // This flag decides whether the lose screen offers Continue.
            AdsManager.instance.ContinueAfterLoseAd = continueAfterLose;
        }

        static void SoundAndHaptics() =>
            Host.Build(() => { new GameObject("Sfx", typeof(SFXManager)); new GameObject("Haptic", typeof(HapticManager)); });

        // Not woken (its Start would load the first stage): the loader's calls only.
        static void Loader(List<string> sceneNames = null)
        {
            var go = new GameObject("ScenesLoader");
            // Deactivated before AddComponent, so the loader's Awake and Start do not run and only
            // its methods are used.
            go.SetActive(false);
            ScenesLoader.Instance = Host.Set(go.AddComponent<ScenesLoader>(), "sceneNames", sceneNames);
        }

        static void Click(AnimatedScreen screen, string button) => Host.Click(Host.Get<Component>(screen, button).gameObject);

        /// <summary>
        /// True once the screen is no longer active within 10 steps; false if it never leaves.
        /// </summary>
        static bool Gone(UiScreenManager ui, string key) => Host.RunUntil(() => !ui.IsScreenActive(key), 10);

        [Fact]
        public void InGameScreen_ShowsLevelAndFill_DestroyedAtHideEnd()
        {
            var ui = Ui(Prefab(ModuleScreenKey.Ingame));
            Assert.Same(ui, UiScreenManager.Instance);
            Assert.NotNull(EventSystem.current);

            // The data is kept after showing, because changes to it update the screen that
            // displays it.
            var data = new InGameScreenData(4);
            var screen = ui.ShowScreen(ModuleScreenKey.Ingame, data);
            var fill = Host.Get<Image>(screen, "lvlProgressFillBar");
            Assert.Equal("4", Host.Get<Text>(screen, "progressBarLvlNum").text);
            Assert.Equal(0f, fill.fillAmount);
            data.ChangeLvlProgressBarFill(0.25f);
            Assert.Equal(0.25f, fill.fillAmount);

            int hidden = 0;
            // The hide callback fires once, and the screen is destroyed at the end of its hide.
            // The == null check relies on Unity's equality for destroyed objects.
            ui.HideScreen(ModuleScreenKey.Ingame, _ => hidden++);
            Assert.True(Gone(ui, ModuleScreenKey.Ingame));
            Assert.Equal(1, hidden);
            Assert.True(screen == null);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ActiveScreenIsReused_ItsCallbacksFireOnce()
        {
            var ui = Ui(Prefab(ModuleScreenKey.PlayerControl));
            int showBegin = 0, showEnd = 0, showBeginEvent = 0, hideEndEvent = 0;
            var screen = ui.ShowScreen(ModuleScreenKey.PlayerControl, null);
            screen.SetShowBeginCallback(_ => showBegin++);
            screen.SetShowEndCallback(_ => showEnd++);
            screen.OnShowBegin += _ => showBeginEvent++;
            screen.OnHideEnd += _ => hideEndEvent++;
            Host.Frames(2);

            // Showing a key that is already active returns the same instance, and no second
            // instance is created.
            Assert.Same(screen, ui.ShowScreen(ModuleScreenKey.PlayerControl, null));
            Assert.Single(Object.FindObjectsOfType<PlayerControlScreen>());
            // The show has already happened, so this callback is not called again and every
            // counter stays at 1.
            screen.SetShowBeginCallback(_ => showBegin++);
            Host.Frames(2);
            Assert.Equal((1, 1, 1), (showBegin, showEnd, showBeginEvent));

            ui.HideScreen(ModuleScreenKey.PlayerControl);
            Assert.True(Gone(ui, ModuleScreenKey.PlayerControl));
            Assert.Equal(1, hideEndEvent);
        }

        [Fact]
        public void Dialog_ShowsItsSettings_CloseHides()
        {
            var ui = Ui(Prefab(ModuleScreenKey.Dialog));
            // default data makes the dialog use the one entry in the settings.
            var dialog = ui.ShowDialogScreen(default);
            Assert.Equal("Head", Host.Get<TMP_Text>(dialog, "headerText").text);
            Assert.Equal("Body", Host.Get<TMP_Text>(dialog, "bodyText").text);
            Host.Frames(2);

            Click(dialog, "closeButton");
            Assert.True(Gone(ui, ModuleScreenKey.Dialog));
            Assert.True(dialog == null);
        }

        [Fact]
        public void LoadingScreen_GoesLastUnderMainCanvas()
        {
            // The canvas is found by its MainCanvas tag and already has one child, so sibling
            // index 1 means the loading screen is placed last.
            var main = new GameObject("Canvas") { tag = "MainCanvas" };
            new GameObject("Hud").transform.SetParent(main.transform);
            var screen = Ui(Scenes.Screen<LoadingScreen>(_ => { })).ShowScreen(ModuleScreenKey.Loading, null);
            Assert.Same(main.transform, screen.transform.parent);
            Assert.Equal(1, screen.transform.GetSiblingIndex());
        }

        /// <summary>
        /// Records the values ViewsSorter applied, so the test can compare order and depth.
        /// </summary>
        class SortedView : MonoBehaviour, Module.ISortableView
        {
            public int SortingOrder { get; set; }
            public float PositionZ { get; set; }
            public (int, float) Applied;
            public void ApplySortableSettings() => Applied = (SortingOrder, PositionZ);
        }

        [Fact]
        public void ViewsSorter_NewestFirst_HiddenAndDestroyedLeave()
        {
            var views = new[] { "a", "b", "c" }.Select(n => new GameObject(n).AddComponent<SortedView>()).ToArray();
            foreach (var view in views)
                ViewsSorter.OnViewShowed(view);
            // The newest, shown last, draws on top and nearest.
            Assert.Equal(new[] { (1, 0f), (2, -10f), (3, -20f) }, views.Select(v => v.Applied));

            // Hiding b moves c up into the second slot at (2, -10); a keeps its slot.
            ViewsSorter.OnViewHided(views[1]);
            Assert.Equal((1, 0f), views[0].Applied);
            Assert.Equal((2, -10f), views[2].Applied);

            // Once c is destroyed and the views are sorted again, only a remains, still first.
            Object.Destroy(views[2].gameObject);
            ViewsSorter.SortViews();
            Assert.Equal((1, 0f), views[0].Applied);
            ViewsSorter.OnViewHided(views[0]);
        }

        [Fact]
        public void LoadingPage_FollowsLoad_HoldsAt90_ThenActivatesAndHides()
        {
            int loads = 0;
            Host.RegisterScene("Level", 1, () => loads++);
            var ui = Ui(Prefab(ModuleScreenKey.Loading));
            // The loading screen takes over the operation and holds its activation off.
            var operation = SceneManager.LoadSceneAsync("Level");
            var screen = ui.ShowScreen(ModuleScreenKey.Loading, operation);
            var slider = Host.Get<Slider>(screen, "progressSlider");
            Assert.False(operation.allowSceneActivation);

            // With activation held, the load stops at 0.9 and the scene has not been loaded. The
            // screen then allows activation, the scene loads once, and the screen hides.
            Assert.True(Host.RunUntil(() => slider.value == 0.9f, 300, realTime: true));
            Assert.Equal(0, loads);
            Assert.True(Host.RunUntil(() => loads == 1 && !ui.IsScreenActive(ModuleScreenKey.Loading), 300, realTime: true));
            Assert.Empty(Errors);
        }

        [Fact]
        public void LoseScreen_WithAd_ContinueAndNoThanks_UntilCountdownEnds()
        {
            Ads();
            var ui = Ui(Prefab(ModuleScreenKey.LoseMenu));
            var screen = ui.ShowScreen(ModuleScreenKey.LoseMenu, new LoseScreenData(7));
            bool Shown(string button) => Host.Get<Button>(screen, button).gameObject.activeSelf;
            Assert.Equal("7", Host.Get<Text>(screen, "levelNumText").text);
            // With the ad available, Restart is hidden while Continue and No Thanks are shown.
            Assert.Equal((false, true, true), (Shown("restartButton"), Shown("continueButton"), Shown("noThanksButton")));

            int clicks = 0;
            Action count = () => clicks++;
            // These events are static, so the handler is removed afterwards to keep other tests
            // from counting its clicks.
            LoseScreen.ContinueButtonClicked += count;
            LoseScreen.NoThanksButtonClicked += count;
            Click(screen, "continueButton");
            Click(screen, "noThanksButton");
            LoseScreen.ContinueButtonClicked -= count;
            LoseScreen.NoThanksButtonClicked -= count;
            Assert.Equal(2, clicks);

            // When the countdown ends, Restart appears and No Thanks is hidden.
            Assert.True(Host.RunUntil(() => Shown("restartButton"), 120));
            Assert.False(Shown("noThanksButton"));
        }

        [Fact]
        public void LoseScreen_WithoutAd_RestartReloadsActiveScene()
        {
            int loads = 0;
            Host.RegisterScene("Level", 1, () => loads++);
            // The first load makes loads equal 1; Restart reloads the active scene, bringing it to
            // 2.
            SceneManager.LoadScene("Level");
            Ads(continueAfterLose: false);
            Loader();
            var ui = Ui(Prefab(ModuleScreenKey.LoseMenu));
            var screen = ui.ShowScreen(ModuleScreenKey.LoseMenu, new LoseScreenData(2));
            // Without the ad, Continue is hidden.
            Assert.False(Host.Get<Button>(screen, "continueButton").gameObject.activeSelf);

            Click(screen, "restartButton");
            Assert.True(Host.RunUntil(() => loads == 2, 10));
        }

        [Fact]
        public void MainMenu_MoneyAndMap_SettingsAndShopButtons()
        {
            SoundAndHaptics();
            Host.Build(() =>
            {
                new GameObject("GameManager", typeof(GameManager));
                new GameObject("UIManager").AddComponent<UIManager>().moneyDisplayView = new GameObject("Money").AddComponent<Text>();
            });
            // Ten empty scene names, with only the Shop slot named, indexed by SceneState.Shop.
            var names = Enumerable.Repeat("", 10).ToList();
            names[(int)SceneState.Shop] = "Shop";
            Host.RegisterScene("Shop", (int)SceneState.Shop, () => { });
            Loader(names);
            var ui = Ui(Prefab(ModuleScreenKey.Settings), Prefab(ModuleScreenKey.MainMenu));
            var sprites = new[] { new Sprite("A"), new Sprite("B") };
            var screen = ui.ShowScreen(ModuleScreenKey.MainMenu, new MainMenuScreenData(120, new MapProgressData(2, 3, sprites, sprites)));
            Assert.Equal("120", Host.Get<Text>(screen, "moneyAmountText").text);
            Assert.Equal("3", Host.Get<Text>(Host.Get<MapProgressComponent>(screen, "mapProgressComponent"), "currentLevelNumText").text);

            // The settings button opens the settings screen, whose prefab is registered as well.
            Click(screen, "settingsButton");
            Assert.True(ui.IsScreenActive(ModuleScreenKey.Settings));
            // The shop button loads the Shop scene through the loader.
            Click(screen, "shopButton");
            Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SettingsDialog_SavedStates_TogglesSwitch_CloseHides()
        {
            SoundAndHaptics();
            // The saved states are set before showing, and the toggles start from them.
            SFXManager.Instance.SetActiveState(true);
            HapticManager.Instance.SetActiveState(false);
            var ui = Ui(Prefab(ModuleScreenKey.Settings));
            var screen = ui.ShowScreen(ModuleScreenKey.Settings, null);
            var audio = Host.Get<Toggle>(screen, "audioToggle");
            var haptic = Host.Get<Toggle>(screen, "hapticToggle");
            Assert.Equal((true, false), (audio.isOn, haptic.isOn));

            // Each click flips its manager's state.
            Host.Click(audio.gameObject);
            Host.Click(haptic.gameObject);
            Assert.Equal((false, true), (SFXManager.Instance.IsActive, HapticManager.Instance.IsActive));

            Host.Frames(2);
            Click(screen, "closeButton");
            Assert.True(Gone(ui, ModuleScreenKey.Settings));
        }

        [Fact]
        public void PlayerControl_FirstTouchGoesToCurrentData()
        {
            var ui = Ui(Prefab(ModuleScreenKey.PlayerControl));
            var touches = new List<string>();
            // Builds screen data that records its own name on the first pointer-down.
            PlayerControlScreenData Data(string name)
            {
                var data = new PlayerControlScreenData();
                data.PointerDownFirstTime += () => touches.Add(name);
                return data;
            }
            // The touchpad from the first show is kept and used again after the second show.
            var pad = Host.Get<TouchPad>(ui.ShowScreen(ModuleScreenKey.PlayerControl, Data("first")), "touchpad").gameObject;

            Host.PointerDown(pad, Vector2.zero);
            Host.PointerUp(pad, Vector2.zero);
            // Reshowing the active screen with new data sends the next first touch to the new
            // data; the first data's touch was already used.
            ui.ShowScreen(ModuleScreenKey.PlayerControl, Data("second"));
            Host.PointerDown(pad, Vector2.zero);
            Assert.Equal(new[] { "first", "second" }, touches);
        }

        [Fact]
        public void RewardScreen_LoseDropsGift_GetUnlocksViaAd_BothHide()
        {
            Ads();
            var gift = ScriptableObject.CreateInstance<WeaponItemData>();
            // The gift starts at 50; taking the lose reward resets it to 0.
            gift.giftProgress = 50;
            Host.Build(() => Host.Set(new GameObject("Items").AddComponent<ItemsManager>(), "weaponItems", new[] { gift }));
            var ui = Ui(Prefab(ModuleScreenKey.RewardMenu));

            Click(ui.ShowScreen(ModuleScreenKey.RewardMenu, null), "loseRewardButton");
            Assert.Equal(0, gift.GiftProgress);
            Assert.True(Gone(ui, ModuleScreenKey.RewardMenu));

            // Getting the reward through the ad unlocks the gift and selects it; both choices hide
            // the screen.
            Click(ui.ShowScreen(ModuleScreenKey.RewardMenu, null), "getRewardButton");
            Assert.True(gift.Unlocked);
            Assert.Same(gift, ItemsManager.SelectedItem);
            Assert.True(Gone(ui, ModuleScreenKey.RewardMenu));
        }

        [Fact]
        public void RewardItemDemonstration_ShowsItem_PlaysEffect()
        {
            var ui = Ui(Prefab(ModuleScreenKey.RewardItemDemonstrationMenu));
            var screen = ui.ShowScreen(ModuleScreenKey.RewardItemDemonstrationMenu, new RewardItemDemonstrationData(Host.Prefab("Knife")));
            // The item prefab is instantiated under itemParent, so the child carries the clone
            // name.
            Assert.Equal("Knife(Clone)", Host.Get<RectTransform>(screen, "itemParent").GetChild(0).name);
            Assert.True(Host.Get<ParticleSystem>(screen, "vfx").isPlaying);
        }
    }
}
