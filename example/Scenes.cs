// The engine's part: builds in code the objects that the game's scenes and assets hold, as
// loading them would. Art is blank placeholders (named sprites, materials and clips).
using System;
using System.Collections.Generic;
using HitMasters3D;
using HitMasters3D.Configs;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using Module.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Name of the scene registered at build index 0.
        /// </summary>
        public const string Boot = "Boot";

        /// <summary>
        /// Build order: index = build index = SceneState scene id.
        /// </summary>
        public static readonly List<string> SceneNames = new List<string>
            { Boot, "", "", "", "Menu", "Stage_1", "Stage_2", "Stage_3", "Stage_4", "Shop" };

        /// <summary>
        /// Three location sprites; BuildBoot gives them to UIManager as three locations of five
        /// levels each.
        /// </summary>
        public static readonly Sprite[] LocationSprites = { new Sprite("Location_1"), new Sprite("Location_2"), new Sprite("Location_3") };
        /// <summary>
        /// Index 0 is drawn as the map's level mark; both sprites go to UIManager's levelMarks.
        /// </summary>
        public static readonly Sprite[] MarkSprites = { new Sprite("Mark"), new Sprite("MarkReached") };

        /// <summary>
        /// Registers every scene and asset, as the build settings and Resources folders do.
        /// </summary>
        public static void Register()
        {
            // Assets come first, since the scene builders read them: BuildBoot uses WeaponItems,
            // and BuildLevel uses KnifePrefab.
            RegisterAssets();
            Host.RegisterScene(Boot, 0, BuildBoot);
            for (int stage = 1; stage <= 4; stage++)
            {
                // The copy matters because a for loop's variable is shared by every iteration.
                // Lambdas capturing stage would all see 5 after the loop, and every stage scene
                // would build BuildLevel(5).
                int number = stage;
                // The build index counts from SceneState.Stage_1: stage 3 gets Stage_1 + 2.
                Host.RegisterScene("Stage_" + number, (int)SceneState.Stage_1 + number - 1, () => BuildLevel(number));
            }
            Host.RegisterScene("Shop", (int)SceneState.Shop, BuildShop);
        }

        // ---- building blocks ----

        public static GameObject Child(Component parent, string name, params Type[] components) => Child(parent.gameObject, name, components);

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            // The listed component types are added as the object is created.
            var child = new GameObject(name, components);
            // Passing false keeps the child's local position at zero, so it sits on the parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// A child object carrying T, set as the serialized field of the same name on owner.
        /// </summary>
        public static T Widget<T>(Component owner, string field) where T : Component
        {
            // The child and the field share the name, so a widget can be found again by its field
            // name, as Program does.
            var widget = Child(owner, field).AddComponent<T>();
            Host.Set(owner, field, widget);
            return widget;
        }

        public static T Asset<T>(string name) where T : ScriptableObject
        {
            // Names matter: Program prints item names, and the constants asset is registered under
            // its name.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        // ---- assets ----

        public static readonly Dictionary<string, AnimatedScreen> ScreenPrefabs = new Dictionary<string, AnimatedScreen>();

        private static void RegisterAssets()
        {
            // Cleared first, so a second Register does not keep screens from the first. Screens
            // are keyed by ScreenKey, so a later screen with the same key replaces an earlier one.
            ScreenPrefabs.Clear();
            AddScreen<InGameScreen>(screen =>
            {
                Widget<Image>(screen, "lvlProgressFillBar");
                Widget<Text>(screen, "progressBarLvlNum");
            });
            AddScreen<LoadingPageScreen>(screen => Widget<Slider>(screen, "progressSlider"));
            AddScreen<LoseScreen>(screen =>
            {
                Widget<Text>(screen, "levelNumText");
                // The lose timer starts full.
                Widget<Image>(screen, "timerImage").fillAmount = 1f;
                // The lose screen's buttons start hidden; Program waits for restartButton to be
                // shown.
                Widget<Button>(screen, "restartButton").gameObject.SetActive(false);
                Widget<Button>(screen, "continueButton").gameObject.SetActive(false);
                Widget<Button>(screen, "noThanksButton").gameObject.SetActive(false);
            });
            AddScreen<MainMenuScreen>(screen =>
            {
                Widget<Text>(screen, "moneyAmountText");
                Widget<Button>(screen, "settingsButton");
                Widget<Button>(screen, "shopButton");
                var map = Widget<HitMasters3D.Component.MapProgressComponent>(screen, "mapProgressComponent");
                Widget<Text>(map, "currentLevelNumText");
                var levelsRoot = Widget<RectTransform>(map, "levelsRoot");
                // The map gets a 500 by 40 levels root holding one level mark drawn with
                // MarkSprites[0].
                levelsRoot.sizeDelta = new Vector2(500f, 40f);
                Child(levelsRoot, "Mark", typeof(HitMasters3D.Component.LevelMark)).GetComponent<Image>().sprite = MarkSprites[0];
                Widget<Image>(map, "currentLocationImage");
                Widget<Image>(map, "nextLocationImage");
            });
            AddScreen<PlayerControlScreen>(screen => Widget<HitMasters3D.Input.TouchPad>(screen, "touchpad"));
            AddScreen<RewardScreen>(screen =>
            {
                Widget<Button>(screen, "getRewardButton");
                Widget<Button>(screen, "loseRewardButton");
            });
            AddScreen<RewardItemDemonstrationScreen>(screen =>
            {
                Widget<Animator>(screen, "animator");
                Widget<ParticleSystem>(screen, "vfx");
                Widget<RectTransform>(screen, "itemParent");
            });
            AddScreen<SettingsDialog>(screen =>
            {
                Widget<Button>(screen, "closeButton");
                Widget<Toggle>(screen, "audioToggle");
                Widget<Toggle>(screen, "hapticToggle");
            });
            AddScreen<DialogScreen>(screen =>
            {
                Widget<Button>(screen, "closeButton");
                Widget<TextMeshProUGUI>(screen, "headerText");
                Widget<TextMeshProUGUI>(screen, "bodyText");
            });

            var views = Asset<ViewsStorage>("Views Storage");
            // ViewsStorage gets every screen prefab and is registered under its asset path.
            views.animatorScreens = new List<AnimatedScreen>(ScreenPrefabs.Values).ToArray();
            Host.RegisterAsset(ViewsStorage.AssetPath, views);

            var dialogs = Asset<DialogScreenSettings>("Dialog Screen Settings");
            // One dialog entry is configured.
            Host.Set(dialogs, "dialogSettings", new[] { new DialogScreenSettings.Data { headerText = "Notice", bodyText = "Something happened." } });
            Host.RegisterAsset(DialogScreenSettings.AssetPath, dialogs);

            var constants = Asset<Publisher.BaseGlobalConstantAssetsData>(nameof(Publisher.BaseGlobalConstantAssetsData));
            // The rare data has ad revenue 500, a starting purchase price of 1000 and an increase
            // factor of 100; the asset is registered under its type name.
            constants.rare = new Rare { adRevenue = 500, purchaseStartPrice = 1000, purchaseIncreaseFactor = 100 };
            Host.RegisterAsset(constants.name, constants);

            // The level-side assets from Scenes.Level come last.
            RegisterGameAssets();
        }

        /// <summary>
        /// A screen prefab: canvas, canvas group, an animator with "Show" and "Hide" states carrying
        /// ShowState and HideState, the screen component and its widgets.
        /// </summary>
        public static T Screen<T>(Action<T> widgets) where T : AnimatedScreen
        {
            var root = Host.Prefab(typeof(T).Name);
            var canvas = root.AddComponent<Canvas>();
            root.AddComponent<CanvasGroup>();
            var animator = root.AddComponent<Animator>();
            var show = ScriptableObject.CreateInstance<ShowState>();
            var hide = ScriptableObject.CreateInstance<HideState>();
            animator.AddState(AnimationKeys.Screen.Show, 0f, show);
            animator.AddState(AnimationKeys.Screen.Hide, 0f, hide);
            var screen = root.AddComponent<T>();
            // The screen receives its animator, its canvas and one show and one hide state through
            // named fields.
            Host.Set(screen, "mainAnimator", animator);
            Host.Set(screen, "mainCanvas", canvas);
            Host.Set(screen, "showStates", new List<ShowState> { show });
            Host.Set(screen, "hideStates", new List<HideState> { hide });
            // Widgets are added only after the screen component exists, since Widget sets fields
            // on it.
            widgets(screen);
            return screen;
        }

        private static void AddScreen<T>(Action<T> widgets) where T : AnimatedScreen
        {
            var screen = Screen(widgets);
            ScreenPrefabs[screen.ScreenKey] = screen;
        }

        // ---- the boot scene ----

        private static void BuildBoot()
        {
            // The managers live under one root that survives every level load.
            var root = new GameObject("Game", typeof(DontDestroyOnLoadRootSdk));

            // Global sits under the root, and its hitVFX field gets a child particle system.
            var global = Child(root, "Global").AddComponent<Global>();
            Widget<ParticleSystem>(global, "hitVFX");

            var camera = Child(root, "Main Camera", typeof(Camera), typeof(CameraPresenter));
            // The MainCamera tag lets Camera.main find this camera, which Program's AimAt relies
            // on. It starts 2 up and 6 behind the origin.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 2f, -6f);

            var screens = Child(root, "UiScreenManager").AddComponent<UiScreenManager>();
            var eventSystem = Host.Prefab("EventSystem").AddComponent<EventSystem>();
            // UiScreenManager gets an EventSystem prefab and a child UI camera.
            Host.Set(screens, "eventSystemPrefab", eventSystem);
            Widget<Camera>(screens, "uiCamera");

            // ScenesLoader gets its own copy of SceneNames, so the build order above maps names to
            // indices for it.
            Host.Set(Child(root, "ScenesLoader").AddComponent<ScenesLoader>(), "sceneNames", new List<string>(SceneNames));
            Child(root, "SceneStateManager", typeof(SceneStateManager));
            Child(root, "LevelStatesManager", typeof(LevelStatesManager));
            var loader = Child(root, "LevelLoaderController").AddComponent<Controller.LevelLoaderController>();
            // The level loader's fade is a CanvasGroup on a child.
            loader.fadeSystem = Child(loader, "Fade").AddComponent<CanvasGroup>();

            var gameManager = Child(root, "GameManager").AddComponent<GameManager>();
            // GameManager gets the four-level config, and ItemsManager gets the weapon items from
            // Scenes.Level.
            Host.Set(gameManager, "levelsConfig", LevelsConfig());
            Host.Set(Child(root, "ItemsManager").AddComponent<ItemsManager>(), "weaponItems", WeaponItems);

            var sfx = Child(root, "SFXManager").AddComponent<SFXManager>();
            Host.Set(sfx, "knifeClip", new AudioClip("Knife"));
            Host.Set(sfx, "explosionClip", new AudioClip("Explosion"));
            Host.Set(sfx, "hitClip", new AudioClip("Hit"));
            Host.Set(sfx, "headShotHitClip", new AudioClip("HeadShotHit"));
            Host.Set(sfx, "footStepClips", new[] { new AudioClip("Step_1"), new AudioClip("Step_2") });
            Host.Set(sfx, "pauseBetweenClips", 0.25f);
            Host.Set(sfx, "multiplier", 2f);
            Child(root, "HapticManager", typeof(HapticManager));

            var ads = Child(root, "AdsManager");
            ads.AddComponent<AdsStandIn>();
            // The ads object carries three components, added in this order.
            ads.AddComponent<AdsManager>();
            ads.AddComponent<AdsLifecycle>();

            var ui = Child(root, "UIManager").AddComponent<UIManager>();
            ui.joystickPanel = Child(ui, "Joystick");
            ui.moneyDisplayView = Child(ui, "Money").AddComponent<Text>();
            Widget<Slider>(ui, "levelSlider");
            Widget<Image>(ui, "levelSliderBackground");
            Host.Set(ui, "levelSliderFill", Child(ui, "LevelSliderFill"));
            // Three location sprites, counted as three locations of five levels each.
            Host.Set(ui, "levelLocations", new LevelLocationsData
            {
                locations = new List<Sprite>(LocationSprites),
                locationsAmount = LocationSprites.Length,
                levelsAmountInLocation = 5
            });
            Host.Set(ui, "levelMarks", MarkSprites);
            Child(root, "AmazonManager", typeof(AmazonManager));

            // GameEventsManager is created at the scene's top level, outside the Game root.
            new GameObject("GameEventsManager", typeof(GameEventsManager));
        }
    }
}
