using HitMasters3D.Presenter;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
    /// <summary>
    /// OptOut makes Newtonsoft.Json serialize every public member of this asset unless it is marked
    /// to be ignored.
    /// </summary>
    [CreateAssetMenu(menuName = "HitMasters3D/Create WeaponItemData", fileName = "WeaponItemData")]
    [JsonObject(MemberSerialization.OptOut)]
    public class WeaponItemData : ScriptableObject
    {
        public enum RarityType
        {
            Common,
            Rare,
            Epic
        }

        public event Action GiftProgressChanged;
        public event Action Unlocked;
        public event Action<int> AdsWatchedAmountChanged;

        public Sprite originalSprite;
        public Sprite outlinedSprite;
        public Sprite silhouetteSprite;
        public ThrowingObjectPresenter presenter;

        public bool selected;

        public bool unlocked;

        public bool activeGift;
        public float giftProgress;
        public int giftUnlockLevel;
        public RarityType rarityType = RarityType.Common;
        public bool unlocksAsGift;
        public bool unlocksWatchingAd;
        public int adsWatchAmountToUnlock;
        public int adsWatchedAmount;

        public bool GiftProgressFilled()
            => giftProgress >= 100;

        /// <summary>
        /// The result is clamped to 0..100, so a negative value can drain progress. For example, 90
        /// + 25 stores 100. The event fires even when clamping leaves the value unchanged.
        /// </summary>
        public void GiftProgressApplyChange(float value)
        {
            giftProgress = Mathf.Clamp(giftProgress + value, 0, 100f);
            GiftProgressChanged?.Invoke();
        }

        public void UnlockItem()
        {
            unlocked = true;
            Unlocked?.Invoke();
        }

        /// <summary>
        /// There is no clamp against adsWatchAmountToUnlock. Listeners get the new running total,
        /// not the delta.
        /// </summary>
        public void ApplyChangeAdsWatchedAmount(int value)
        {
            adsWatchedAmount += value;
            AdsWatchedAmountChanged?.Invoke(adsWatchedAmount);
        }

        public WeaponItemDataSerialization GetSerializationObject() =>
            new WeaponItemDataSerialization(this);

        public void ClearEvents()
        {
            GiftProgressChanged = null;
            Unlocked = null;
        }

        /// <summary>
        /// This also runs as Unity's Reset message. It zeroes only gift progress, and unlock and ad
        /// counts are kept.
        /// </summary>
        [ContextMenu("Reset")]
        void Reset() =>
            giftProgress = 0;

        /// <summary>
        /// This has the same effect as UnlockItem, including raising Unlocked for any subscribers.
        /// </summary>
        [ContextMenu("ForceUnlock")]
        void Unlock()
        {
            unlocked = true;
            Unlocked?.Invoke();
        }
    }
}
