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
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        // ---- money and prices ----

        [Fact]
        public void MoneyChangeIsSavedAndRaisesItsEvent()
        {
            int announced = -1;
            Action<int> onChanged = amount => announced = amount;
            EconomicSystem.MoneyAmountChanged += onChanged;
            try
            {
                PlayerStats.AddMoney(250);
                Assert.Equal(250, announced);
                PlayerStats.AddMoney(-100);
                Assert.Equal(150, announced);
                Assert.Equal(150, EconomicSystem.MoneyAmount);
                Assert.Equal(150, PlayerPrefs.GetInt("MoneyAmount"));
            }
            finally { EconomicSystem.MoneyAmountChanged -= onChanged; }
        }

        [Fact]
        public void PurchasePriceGrowsByItsFactorAtLeastDoubleAndPerRarity()
        {
            var common = new Common { purchaseStartPrice = 100, purchaseIncreaseFactor = 300 };
            var rare = new Rare { purchaseStartPrice = 100, purchaseIncreaseFactor = 50 };
            common.IncreasePurchasePrice();
            rare.IncreasePurchasePrice();
            Assert.Equal(400, common.BoostPriceInCoins);
            Assert.Equal(200, rare.UnlockPriceInCoins);
            // The price is kept: a config read again starts from it.
            Assert.Equal(400, new Common { purchaseStartPrice = 100 }.PurchasePrice);
        }

        // ---- weapon items and gifts ----

        private static WeaponItemData[] Items(int count)
        {
            var items = new WeaponItemData[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = ScriptableObject.CreateInstance<WeaponItemData>();
                items[i].name = "Weapon_" + i;
            }
            return items;
        }

        private static void BootItems(WeaponItemData[] items) =>
            Host.Build(() => Host.Set(new GameObject("ItemsManager").AddComponent<ItemsManager>(), "weaponItems", items));

        // GameManager.GoToNextLevel: the won level moves the level number on, then the next one loads.
        private static void LoadNextLevel()
        {
            SaveManager.Settings.Level++;
            LevelStatesManager.SetState(LevelState.LoadNextLevel);
        }

        [Fact]
        public void GiftLevelUnlocksGiftAndPicksNextGift()
        {
            var items = Items(3);
            BootItems(items);
            var gift = ItemsManager.GiftItem;
            Assert.True(gift.IsGift && gift.IsLocked);
            int announced = 0;
            Action onGift = () => announced++;
            GameEvents.GiftProgressChanged += onGift;
            try
            {
                SaveManager.Settings.Level = 14;
                LoadNextLevel();
                Assert.True(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
                Assert.Equal(1, gift.GiftProgress);

                LevelStatesManager.SetState(LevelState.Win);
                Assert.True(gift.IsUnlocked);
                Assert.Same(gift, ItemsManager.SelectedItem);
                Assert.Equal(1, announced);
                Assert.False(SaveManager.Settings.NeverTookWeapon);
                Assert.Equal(30, SaveManager.Settings.NextGiftUnlockLevel);
                var next = ItemsManager.GiftItem;
                Assert.True(next != gift && next.IsLocked && next.IsGift && !gift.IsGift);

                // A level that is not the gift's gives no progress.
                LoadNextLevel();
                Assert.False(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
                Assert.Equal(0, next.GiftProgress);
            }
            finally { GameEvents.GiftProgressChanged -= onGift; }
            Assert.Empty(Errors);
        }

        [Fact]
        public void GiftLevelWithEveryItemUnlockedGivesNothing()
        {
            var items = Items(1);
            items[0].unlocked = true;
            BootItems(items);
            Assert.False(ItemsManager.GiftItemExists);

            SaveManager.Settings.Level = 14;
            LoadNextLevel();
            LevelStatesManager.SetState(LevelState.Win);
            Assert.False(SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SaveThenLoadRestoresItemsSelectionAndGift()
        {
            Application.persistentDataPath = Path.Combine(Application.persistentDataPath, "not-yet");
            var items = Items(3);
            BootItems(items);
            int gift = Array.IndexOf(items, ItemsManager.GiftItem);
            int bought = (gift + 1) % 3;
            items[bought].Unlock();                 // saved at once, as a shop purchase is
            items[gift].GiftProgress = 1;
            ItemsManager.SetSelectedItem(items[bought]);

            // The next start: fresh item assets, their saved state read back.
            Host.Reset();
            items = Items(3);
            BootItems(items);
            Assert.True(items[bought].IsUnlocked);
            Assert.Same(items[bought], ItemsManager.SelectedItem);
            Assert.Same(items[gift], ItemsManager.GiftItem);
            Assert.Equal(1, items[gift].GiftProgress);
            Assert.Equal(1, items.Count(item => item.IsUnlocked));
        }

        // ---- the shop ----

        private CommonTabPresenter _tab;
        private Button _rvButton, _moneyButton;

        /// <summary>
        /// The boot's items, then the shop scene with its common tab; runs until the tab has opened.
        /// </summary>
        private void OpenShop(WeaponItemData[] items)
        {
            BootItems(items);
            Context.Register<IEventProvider>(new EventProvider());
            Host.Build(() =>
            {
                var shop = new GameObject("ShopManager").AddComponent<ShopManager>();
                Host.Set(shop, "shopData", new ShopData { shop = new Shop {
                    common = new Common { purchaseStartPrice = 1000, purchaseIncreaseFactor = 100 },
                    rare = new Rare { adRevenue = 500, purchaseStartPrice = 3000, purchaseIncreaseFactor = 100 } } });
                _tab = Scenes.Tab<CommonTabPresenter>("CommonTab", WeaponItemData.RarityType.Common);
                _rvButton = Scenes.Widget<Button>(_tab, "unlockRandomRVButton");
                _moneyButton = Scenes.Widget<Button>(_tab, "unlockRandomWithMoneyButton");
                Scenes.Widget<Text>(_tab, "unlockRandomWithMoneyAmountText");
            });
            Host.Frame();
            Assert.False(_moneyButton.interactable);   // blocked until the tab's panel has opened
            Assert.True(Host.RunUntil(() => _moneyButton.interactable, 60));
            Assert.True(_rvButton.interactable);
        }

        private int Unlocked() => SaveManager.Settings.WeaponItemsData.Count(item => item.IsUnlocked);

        [Fact]
        public void CommonTabBuysRandomItemWithMoney()
        {
            var items = Items(3);
            items[0].unlocked = true;
            OpenShop(items);
            Assert.Equal(3, _tab.GetComponentsInChildren<ItemPresenter>().Length);
            Assert.Equal(99999, EconomicSystem.MoneyAmount);

            Host.Click(_moneyButton.gameObject);
            Assert.Equal(98999, EconomicSystem.MoneyAmount);
            Assert.Equal(2000, Context.GetService<ModelController>()
                .GetData(LevelEventHandlerProvider.LevelManager.WeaponBoostData.AssetGuid).BoostPriceInCoins);
            // The locked items are highlighted in turn; the buttons wait for the unlock.
            Host.Frame();
            Assert.False(_moneyButton.interactable);
            Host.Click(_moneyButton.gameObject);
            Assert.Equal(98999, EconomicSystem.MoneyAmount);

            Assert.True(Host.RunUntil(() => Unlocked() == 2, 120));
            Host.Frame();
            Assert.True(_moneyButton.interactable);
            Assert.Contains("\"unlocked\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ItemsData.json")));

            // The last locked item: once it is bought, nothing is left to buy.
            Host.Click(_moneyButton.gameObject);
            Assert.True(Host.RunUntil(() => Unlocked() == 3, 120));
            Assert.False(_moneyButton.interactable || _rvButton.interactable);
            Assert.Equal(96999, EconomicSystem.MoneyAmount);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CommonTabUnlocksRandomItemForRewardedVideo()
        {
            var network = new GameObject("Ads").AddComponent<AdsStandIn>();
            network.gameObject.AddComponent<AdsManager>();
            network.Deinitialize();     // no video loaded
            int shown = 0;
            network.OnAdShowedEvent += _ => shown++;
            var items = Items(2);
            foreach (var item in items)
            {
                item.unlocksAsGift = true;
                item.originalSprite = new Sprite("Logo");
            }
            OpenShop(items);

            // No video to show: nothing is unlocked and the buttons come back.
            Host.Click(_rvButton.gameObject);
            Assert.Equal(0, Unlocked());
            Assert.True(_rvButton.interactable);

            network.LoadMediatorAds(AdType.RewardedVideo);
            Host.Click(_rvButton.gameObject);
            Assert.Equal(1, shown);
            Assert.True(Host.RunUntil(() => Unlocked() == 1, 120));
            Host.Frame();
            Assert.True(_rvButton.interactable);
            // The level-reward tile of the unlocked item shows the weapon again.
            var tile = _tab.GetComponentsInChildren<RewardItemPresenter>().Single(item => item.Data.IsUnlocked);
            Assert.Equal("Logo", Host.Get<Image>(tile, "itemImage").sprite.name);
            Assert.Equal(99999, EconomicSystem.MoneyAmount);
            Assert.Empty(Errors);
        }
    }
}
