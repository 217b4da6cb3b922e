/*
 * Exercises the game's money, weapon items, gifts and shop screens end to end through the Host
 * harness. The money and price tests work on plain objects. The item tests build weapon assets,
 * boot an ItemsManager over them, and win levels to move gift progress. The shop tests add money,
 * boot the game, click the main menu's shop button, and then drive the tabs' buttons and tiles.
 * Every test shares the static SaveManager settings and the data folder, so each one sets what it
 * needs before Boot and reads saved state back from ItemsData.json or the stored preferences.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Game.Services;
using HitMasters3D.Manager;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Repository;
using HitMasters3D.Service;
using Module.MarketingSDK;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ShopTests : GameTest
    {
        // ---- money and prices ----

        [Fact]
        public void MoneyChangeIsSavedAndRaisesItsEvent()
        {
            // Starts at -1 so that an event that never fires fails the equality check instead of
            // passing as a zero.
            int announced = -1;
            Action<int> onChanged = amount => announced = amount;
            EconomicSystem.MoneyAmountChanged += onChanged;
            // The handler is removed in finally because MoneyAmountChanged is static, and a
            // leftover subscription would keep writing into this closure during later tests.
            try
            {
                PlayerStats.AddMoney(250);
                Assert.Equal(250, announced);
                // A negative amount spends money: 250 - 100 leaves 150, and the event announces
                // the new total, not the change.
                PlayerStats.AddMoney(-100);
                Assert.Equal(150, announced);
                Assert.Equal(150, EconomicSystem.MoneyAmount);
                // The total is also stored under the MoneyAmount preference, which is how money
                // added before Boot reaches the game, as OpenShop relies on.
                Assert.Equal(150, PlayerPrefs.GetInt("MoneyAmount"));
            }
            finally { EconomicSystem.MoneyAmountChanged -= onChanged; }
        }

        [Fact]
        public void PurchasePriceGrowsByItsFactorAtLeastDoubleAndPerRarity()
        {
            // The factor reads as a percentage: 100 grown by 300 gives 400. Rare's factor of 50
            // would give only 150, so the at-least-double rule lifts it to 200.
            var common = new Common { purchaseStartPrice = 100, purchaseIncreaseFactor = 300 };
            var rare = new Rare { purchaseStartPrice = 100, purchaseIncreaseFactor = 50 };
            common.IncreasePurchasePrice();
            rare.IncreasePurchasePrice();
            // Each rarity reports the grown price under its own property, BoostPriceInCoins for
            // Common and UnlockPriceInCoins for Rare.
            Assert.Equal(400, common.BoostPriceInCoins);
            Assert.Equal(200, rare.UnlockPriceInCoins);
            // The price is kept: a config read again starts from it.
            Assert.Equal(400, new Common { purchaseStartPrice = 100 }.PurchasePrice);
        }

        // ---- weapon items and gifts ----

        private static WeaponItemData[] Items(int count)
        {
            // Each call makes new asset instances with the same names, Weapon_0, Weapon_1 and so
            // on, so a second call gives the next start's fresh assets.
            var items = new WeaponItemData[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = ScriptableObject.CreateInstance<WeaponItemData>();
                items[i].name = "Weapon_" + i;
            }
            return items;
        }

        /// <summary>
        /// Builds only an ItemsManager and sets its weaponItems field to the given array, so the
        /// item tests run without the full game boot.
        /// </summary>
        private static void BootItems(WeaponItemData[] items) =>
            Host.Build(() => Host.Set(new GameObject("ItemsManager").AddComponent<ItemsManager>(), "weaponItems", items));

        /// <summary>
        /// The level is begun and its platforms cleared: it is won and the next one loads.
        /// </summary>
        private static void WinTheLevel(string nextScene)
        {
            FirstTouch();
            // Each try clears the active or next platform's targets and allows five frames to
            // settle. Up to five tries are made before the level must be in LoadNextLevel.
            Assert.True(Host.RunUntil(() =>
            {
                PlatformsManager.Instance.ClearActiveOrNextPlatformTargets();
                Host.Frames(5);
                return LevelStatesManager.State == LevelState.LoadNextLevel;
            }, 5));
            // Returns only once the named scene has loaded, so callers continue on the new level.
            WaitForLevel(nextScene);
        }

        [Fact]
        public void GiftLevelUnlocksGiftAndPicksNextGift()
        {
            // Set before Boot reads the settings, so the gift is tied to level 2.
            SaveManager.Settings.NextGiftUnlockLevel = 2;
            Boot();
            var gift = ItemsManager.GiftItem;
            Assert.True(gift.IsGift && gift.IsLocked);
            int announced = 0;
            Action onGift = () => announced++;
            GameEvents.GiftProgressChanged += onGift;
            try
            {
                // Winning level 1 moves the gift one step and flags its reward screen to show
                // after the level.
                WinTheLevel("Stage_2");
                Assert.True(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
                Assert.Equal(1, gift.GiftProgress);

                // Winning level 2, the gift level, unlocks the gift and selects it.
                // GiftProgressChanged fires once over both wins, and the next gift level moves to
                // 17.
                WinTheLevel("Stage_3");
                Assert.True(gift.IsUnlocked);
                Assert.Same(gift, ItemsManager.SelectedItem);
                Assert.Equal(1, announced);
                // NeverTookWeapon is false once the gift has been selected for the player.
                Assert.False(SaveManager.Settings.NeverTookWeapon);
                Assert.Equal(17, SaveManager.Settings.NextGiftUnlockLevel);
                // A different locked item becomes the gift, and the old item stops being one.
                var next = ItemsManager.GiftItem;
                Assert.True(next != gift && next.IsLocked && next.IsGift && !gift.IsGift);
                // Level 3 is not the gift's: it gives no progress.
                Assert.False(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
                Assert.Equal(0, next.GiftProgress);
            }
            finally { GameEvents.GiftProgressChanged -= onGift; }
            Assert.Empty(Errors);
        }

        [Fact]
        public void GiftLevelWithEveryItemUnlockedGivesNothing()
        {
            SaveManager.Settings.NextGiftUnlockLevel = 2;
            // Every item is unlocked inside Boot's callback, before the game reads them, so no
            // locked item is left to become a gift.
            Boot(() => Array.ForEach(Scenes.WeaponItems, item => item.unlocked = true));
            WinTheLevel("Stage_2");
            // With nothing to give, no gift item exists and no reward screen is flagged, even on
            // the gift level.
            Assert.False(ItemsManager.GiftItemExists);
            Assert.False(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SaveThenLoadRestoresItemsSelectionAndGift()
        {
            // For the rest of this test, saves go to a subfolder of the usual data path.
            Application.persistentDataPath = Path.Combine(Application.persistentDataPath, "not-yet");
            var items = Items(3);
            BootItems(items);
            int gift = Array.IndexOf(items, ItemsManager.GiftItem);
            // Picks an item other than the gift. For example, with the gift at index 2, (2 + 1) %
            // 3 gives 0.
            int bought = (gift + 1) % 3;
            items[bought].Unlock();                 // saved at once, as a shop purchase is
            // Gift progress and the selection are set as well, and all three must come back after
            // the restart below.
            items[gift].GiftProgress = 1;
            ItemsManager.SetSelectedItem(items[bought]);

            // The next start: fresh item assets, their saved state read back.
            Host.Reset();
            // After Host.Reset, new assets with the same names are booted, so every state asserted
            // below can only come from what was saved.
            items = Items(3);
            BootItems(items);
            Assert.True(items[bought].IsUnlocked);
            Assert.Same(items[bought], ItemsManager.SelectedItem);
            Assert.Same(items[gift], ItemsManager.GiftItem);
            Assert.Equal(1, items[gift].GiftProgress);
            // Only the bought item is unlocked: a gift progress of 1 does not unlock the gift.
            Assert.Equal(1, items.Count(item => item.IsUnlocked));
        }

        // ---- the shop ----

        /// <summary>
        /// Boots the game with the player's saved money and opens the start's shop scene with the
        /// main menu's shop button; runs until the tabs have opened.
        /// </summary>
        private static void OpenShop(Action beforeLoad = null, int money = 10000)
        {
            // Money is added before Boot so that it is the saved amount the game starts with.
            PlayerStats.AddMoney(money);
            Boot(beforeLoad);
            // Reaches the main menu screen's shopButton field and clicks it.
            Host.Click(Host.Get<Button>(UiScreenManager.Instance.GetActiveScreen<MainMenuScreen>(ModuleScreenKey.MainMenu), "shopButton").gameObject);
            Host.Frame();
            Assert.False(Widget<Button>(Tab<CommonTabPresenter>(), "unlockRandomWithMoneyButton").interactable);   // blocked until the tab's panel has opened
            // Up to 60 tries for both the common money button and the rare earn button to become
            // interactable.
            Assert.True(Host.RunUntil(() => Widget<Button>(Tab<CommonTabPresenter>(), "unlockRandomWithMoneyButton").interactable
                && Widget<Button>(Tab<RareTabPresenter>(), "earnMoneyRVButton").interactable, 60));
        }

        /// <summary>
        /// Returns the first object of the tab type found in the scene, so each tab type is
        /// expected to appear only once.
        /// </summary>
        private static T Tab<T>() where T : TabPresenter => Object.FindObjectOfType<T>();

        private static T Widget<T>(Component owner, string field) => Host.Get<T>(owner, field);

        /// <summary>
        /// Single throws unless exactly one tile in the tab shows the named weapon, so a missing or
        /// duplicate tile fails the test here.
        /// </summary>
        private static ItemPresenter Tile(TabPresenter tab, string weapon) =>
            tab.GetComponentsInChildren<ItemPresenter>().Single(item => item.Data.name == weapon);

        /// <summary>
        /// A tile counts as framed when its selectedBackgroundImage object is active.
        /// </summary>
        private static bool Framed(ItemPresenter tile) => Widget<Image>(tile, "selectedBackgroundImage").gameObject.activeSelf;

        /// <summary>
        /// Counts unlocked items in the saved settings, which is the state the tests wait on while
        /// unlock animations run.
        /// </summary>
        private static int Unlocked() => SaveManager.Settings.WeaponItemsData.Count(item => item.IsUnlocked);

        [Fact]
        public void CommonTabBuysRandomItemWithMoney_ItsLabelShowsTheNextPrice()
        {
            // 2,500 pays for the first unlock at 1,000, but what is left does not pay for the next
            // one at 2,000.
            OpenShop(money: 2500);
            var tab = Tab<CommonTabPresenter>();
            var moneyButton = Widget<Button>(tab, "unlockRandomWithMoneyButton");
            var rvButton = Widget<Button>(tab, "unlockRandomRVButton");
            Assert.Equal(3, tab.GetComponentsInChildren<ItemPresenter>().Length);
            // The shop keeps the player's saved money.
            Assert.Equal(2500, EconomicSystem.MoneyAmount);

            Host.Click(moneyButton.gameObject);
            Assert.Equal(1500, EconomicSystem.MoneyAmount);
            // The label moves to the next price at once, written with a thousands separator.
            Assert.Equal("2,000", Widget<Text>(tab, "unlockRandomWithMoneyAmountText").text);
            // The locked items are highlighted in turn; the buttons wait for the unlock.
            Host.Frame();
            Assert.False(moneyButton.interactable);
            Host.Click(moneyButton.gameObject);
            // A click while the button is off takes no money.
            Assert.Equal(1500, EconomicSystem.MoneyAmount);

            // Up to 120 tries for the highlighting to end and a second item to unlock; one item is
            // unlocked from the start.
            Assert.True(Host.RunUntil(() => Unlocked() == 2, 120));
            Host.Frame();
            // 1,500 does not pay the next 2,000: only the video is offered.
            Assert.False(moneyButton.interactable);
            Assert.True(rvButton.interactable);
            // The unlock is written to ItemsData.json in the data folder.
            Assert.Contains("\"unlocked\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ItemsData.json")));

            // The last locked item: once it is unlocked, nothing is left to unlock.
            Host.Click(rvButton.gameObject);
            Assert.True(Host.RunUntil(() => Unlocked() == 3, 120));
            // With all three items unlocked, neither button has anything left to offer, and the
            // video left the money at 1,500.
            Assert.False(moneyButton.interactable || rvButton.interactable);
            Assert.Equal(1500, EconomicSystem.MoneyAmount);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CommonTabUnlocksRandomItemForRewardedVideo()
        {
            // Before Boot, every locked common item is set to unlock as a gift.
            OpenShop(() =>
            {
                foreach (var item in Scenes.WeaponItems.Where(item => item.rarityType == WeaponItemData.RarityType.Common && item.IsLocked))
                    item.unlocksAsGift = true;
            });
            var network = Object.FindObjectOfType<AdsStandIn>();
            network.Deinitialize();     // no video loaded
            // Counts the shows that AdsStandIn reports; the click with no video loaded must not
            // add to it.
            int shown = 0;
            network.OnAdShowedEvent += _ => shown++;
            var tab = Tab<CommonTabPresenter>();
            var rvButton = Widget<Button>(tab, "unlockRandomRVButton");

            // No video to show: nothing is unlocked and the buttons come back.
            Host.Click(rvButton.gameObject);
            // Still only the item that was unlocked from the start.
            Assert.Equal(1, Unlocked());
            Assert.True(rvButton.interactable);

            // Loading a rewarded video lets the next click show it exactly once.
            network.LoadMediatorAds(AdType.RewardedVideo);
            Host.Click(rvButton.gameObject);
            Assert.Equal(1, shown);
            Assert.True(Host.RunUntil(() => Unlocked() == 2, 120));
            Host.Frame();
            Assert.True(rvButton.interactable);
            // The level-reward tile of the unlocked item shows the weapon again.
            var tile = tab.GetComponentsInChildren<RewardItemPresenter>().Single(item => item.Data.IsUnlocked);
            Assert.Equal(tile.Data.name, Widget<Image>(tile, "itemImage").sprite.name);
            // The video cost nothing, so OpenShop's 10,000 is untouched.
            Assert.Equal(10000, EconomicSystem.MoneyAmount);
            Assert.Empty(Errors);
        }

        [Fact]
        public void RareTabBuysItsItemWithMoney_AndPaysMoneyForAVideo()
        {
            // OpenShop's 10,000 pays the rare price of 3,000 and leaves 7,000. The label then
            // shows the next price, 6,000.
            OpenShop();
            var tab = Tab<RareTabPresenter>();
            Host.Click(Widget<Button>(tab, "unlockRandomWithMoneyButton").gameObject);
            Assert.Equal(7000, EconomicSystem.MoneyAmount);
            Assert.Equal("6,000", Widget<Text>(tab, "unlockRandomWithMoneyAmountText").text);
            // Up to 120 tries for Spear, the rare item this purchase ends on, to unlock.
            Assert.True(Host.RunUntil(() => Tile(tab, "Spear").Data.IsUnlocked, 120));

            var earn = Widget<Button>(tab, "earnMoneyRVButton");
            // The earn button's TextMeshPro label shows the 500 that the video pays.
            Assert.Equal("500", Widget<TMPro.TMP_Text>(tab, "earnMoneyRVButtonMoneyAmountText").text);
            Host.Click(earn.gameObject);
            Assert.Equal(7500, EconomicSystem.MoneyAmount);
            // The earn button stays usable after paying out, so the video can be watched again.
            Assert.True(earn.interactable);
            Assert.Empty(Errors);
        }

        [Fact]
        public void EpicTab_ALockedWeaponTappedOffersAVideo_WhichUnlocksIt()
        {
            OpenShop();
            var tab = Tab<EpicTabPresenter>();
            var unlock = Widget<Button>(tab, "unlockRVButton");
            Assert.Equal(3, tab.GetComponentsInChildren<ItemPresenter>().Length);

            var katana = Tile(tab, "Katana");
            // Pressing a locked tile shows the unlock-by-video button and its watch-ads text.
            Host.PointerDown(katana.gameObject, Vector2.zero);
            Assert.True(unlock.gameObject.activeSelf);
            Assert.True(Widget<TMPro.TMP_Text>(tab, "watchAdsToUnlockText").gameObject.activeSelf);
            Host.Click(unlock.gameObject);
            // The unlock takes effect at once after the click, with no frames waited.
            Assert.True(katana.Data.IsUnlocked);
            Assert.Contains("\"unlocked\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ItemsData.json")));

            // An unlocked weapon tapped offers nothing.
            Host.PointerDown(katana.gameObject, Vector2.zero);
            Assert.False(unlock.gameObject.activeSelf);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TappingAnUnlockedWeaponSelectsIt_ALockedOneChangesNothing()
        {
            // Spear is unlocked before Boot so that a rare tile can be selected.
            OpenShop(() => Scenes.WeaponItems.Single(item => item.name == "Spear").unlocked = true);
            var common = Tab<CommonTabPresenter>();
            var rare = Tab<RareTabPresenter>();

            // Knife is already unlocked, so pressing it selects it and frames its tile.
            Host.PointerDown(Tile(common, "Knife").gameObject, Vector2.zero);
            Assert.Equal("Knife", ItemsManager.SelectedItem.name);
            Assert.True(Framed(Tile(common, "Knife")));

            // The frame follows the selection across tabs: only the chosen tile is framed.
            Host.PointerDown(Tile(rare, "Spear").gameObject, Vector2.zero);
            Assert.Equal("Spear", ItemsManager.SelectedItem.name);
            Assert.True(Framed(Tile(rare, "Spear")));
            Assert.False(Framed(Tile(common, "Knife")));
            // The selection is saved as well.
            Assert.Contains("\"selected\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ItemsData.json")));

            // Axe is locked, so pressing it leaves the selection and the frames as they were.
            Host.PointerDown(Tile(common, "Axe").gameObject, Vector2.zero);
            Assert.Equal("Spear", ItemsManager.SelectedItem.name);
            Assert.False(Framed(Tile(common, "Axe")));
            Assert.True(Framed(Tile(rare, "Spear")));
            Assert.Empty(Errors);
        }
    }
}
