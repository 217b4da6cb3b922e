using HitMasters3D.Manager;
using HitMasters3D.Model;
using HitMasters3D.Presenter;
using HitMasters3D.Repository;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// An item tile: a background, the item's image (child 1, the part that animates) and the
        /// selection frame.
        /// </summary>
        public static T ItemPrefab<T>() where T : ItemPresenter
        {
            var item = Host.Prefab(typeof(T).Name).AddComponent<T>();
            Widget<Image>(item, "defaultBackgroundImage");
            Widget<Image>(item, "itemImage");
            Widget<Image>(item, "selectedBackgroundImage");
            return item;
        }

        /// <summary>
        /// A tab with its opening panel, its grid (child 0 holds the items) and its item prefabs.
        /// </summary>
        public static T Tab<T>(string name, WeaponItemData.RarityType rarity) where T : TabPresenter
        {
            var tab = new GameObject(name);
            Host.Set(tab.AddComponent<OpenReceivingScreenPanel>(), "tab", rarity);
            var presenter = tab.AddComponent<T>();
            presenter.RarityType = rarity;
            Child(Widget<GridLayoutGroup>(presenter, "grid"), "Content");
            Host.Set(presenter, "itemPresenter", ItemPrefab<ItemPresenter>());
            var reward = ItemPrefab<RewardItemPresenter>();
            Widget<RectTransform>(reward, "rewardingLevelMarkRoot");
            Widget<TextMeshProUGUI>(reward, "rewardingLevelNumMarkText");
            Host.Set(presenter, "rewardItemPresenter", reward);
            var ad = ItemPrefab<AdItemPresenter>();
            Widget<RectTransform>(ad, "adsToWatchMarkRoot");
            Widget<TextMeshProUGUI>(ad, "adsToWatchNumMarkText");
            Widget<TextMeshProUGUI>(ad, "adsWachedNumMarkText");
            Widget<Image>(ad, "overlapImage");
            Host.Set(presenter, "adItemPresenter", ad);
            return presenter;
        }

        /// <summary>
        /// The shop: its manager with the prices, the common, rare and epic tabs and the exit button.
        /// </summary>
        private static void BuildShop()
        {
            Host.Set(new GameObject("ShopManager").AddComponent<ShopManager>(), "shopData", new ShopData
            {
                shop = new Shop
                {
                    common = new Common { purchaseStartPrice = 1000, purchaseIncreaseFactor = 100 },
                    rare = new Rare { adRevenue = 500, purchaseStartPrice = 3000, purchaseIncreaseFactor = 100 }
                }
            });

            var common = Tab<CommonTabPresenter>("CommonTab", WeaponItemData.RarityType.Common);
            Widget<Button>(common, "unlockRandomRVButton");
            Widget<Button>(common, "unlockRandomWithMoneyButton");
            Widget<Text>(common, "unlockRandomWithMoneyAmountText");

            var rare = Tab<RareTabPresenter>("RareTab", WeaponItemData.RarityType.Rare);
            Widget<Button>(rare, "unlockRandomWithMoneyButton");
            Widget<Text>(rare, "unlockRandomWithMoneyAmountText");
            Widget<Button>(rare, "earnMoneyRVButton");
            Widget<TextMeshProUGUI>(rare, "earnMoneyRVButtonMoneyAmountText");

            // The epic tab: a tapped locked weapon offers a video (its button and hint) that unlocks it.
            var epic = Tab<EpicTabPresenter>("EpicTab", WeaponItemData.RarityType.Epic);
            Widget<Button>(epic, "unlockRVButton").gameObject.SetActive(false);
            Widget<TextMeshProUGUI>(epic, "watchAdsToUnlockText").gameObject.SetActive(false);

            new GameObject("ExitButton", typeof(Button), typeof(ExitButton));
            // The player the shop previews the weapons on.
            Player(Vector3.zero);
        }
    }
}
