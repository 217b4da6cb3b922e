/*
 * Shows a weapon item that is unlocked by watching ads. It adds the required and watched ad counts
 * to the base item view. While the item is locked it follows the ad-watched count, and it hides
 * the counter and stops listening once the item unlocks.
 */
using HitMasters3D.Model;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HitMasters3D.Presenter
{
    public class AdItemPresenter : ItemPresenter
    {
        [SerializeField] private RectTransform adsToWatchMarkRoot;
        [SerializeField] private TMP_Text adsToWatchNumMarkText;
        [SerializeField] private TMP_Text adsWachedNumMarkText;
        [SerializeField] private Image overlapImage;

        public override void Init(WeaponItemData itemData)
        {
            base.Init(itemData);

            adsToWatchNumMarkText.text = itemData.AmountOfAdsToWatch.ToString();
            adsWachedNumMarkText.text = itemData.AmountOfAdsWatched.ToString();

            // Only locked items listen. An item that is already unlocked never subscribes, which
            // is why OnDestroy unsubscribes only while the item is still locked.
            if (!itemData.IsUnlocked)
            {
                itemData.OnAdsWatchedAmountChanged += OnAdsWatchedAmountChanged;
            }

            // When watching isn't needed, the handler is called with the required count. For
            // example, a count of 3 hides the overlay and shows "3" as watched.
            if (!itemData.IsNeededToWatch)
            {
                OnAdsWatchedAmountChanged(itemData.AmountOfAdsToWatch);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // This raises OnSelecting with the item data, the same as the base method does.
            OnPointerDownPerfomed();
        }

        protected override void OnUnlocked()
        {
            base.OnUnlocked();
            adsToWatchMarkRoot.gameObject.SetActive(false);
            // Once unlocked, OnDestroy skips this unsubscribe, so it must happen here.
            _itemData.OnAdsWatchedAmountChanged -= OnAdsWatchedAmountChanged;
        }

        private void OnAdsWatchedAmountChanged(int amount)
        {
            overlapImage.gameObject.SetActive(false);
            adsWachedNumMarkText.text = amount.ToString();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_itemData != null && _itemData.IsUnlocked == false)
            {
                _itemData.OnAdsWatchedAmountChanged -= OnAdsWatchedAmountChanged;
            }
        }
    }
}
