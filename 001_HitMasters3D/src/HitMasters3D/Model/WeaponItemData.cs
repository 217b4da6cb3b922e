using HitMasters3D.Presenter;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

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

        /// <summary>
        /// Raised with the gift progress after each change. A plain delegate field, so the items'
        /// owner can drop every handler at once.
        /// </summary>
        public Action<int> amountGiftsChanged;
        public event Action OnLockChanged;
        public event Action<int> OnAdsWatchedAmountChanged;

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

        [field: SerializeField] public AssetReference ModelAsset { get; private set; } = new AssetReference();

        // The callers' names for the serialized fields above, whose names keep the saved values.
        public int ID => GetInstanceID();
        public Sprite ItemLogo => originalSprite;
        public Sprite ItemSilhouette => silhouetteSprite;
        public bool IsUnlockedByReward => unlocksAsGift;
        public bool IsLockedByRV => unlocksWatchingAd;
        public bool IsNeededToWatch => unlocksWatchingAd && adsWatchedAmount < adsWatchAmountToUnlock;
        public int AmountOfAdsToWatch => adsWatchAmountToUnlock;
        public int AmountOfAdsWatched => adsWatchedAmount;
        public bool IsLocked => !IsUnlocked;
        public bool Unlocked { get => IsUnlocked; set => IsUnlocked = value; }

        public bool IsGift
        {
            get => activeGift;
            set => activeGift = value;
        }

        /// <summary>
        /// Setting a new value raises OnLockChanged.
        /// </summary>
        public bool IsUnlocked
        {
            get => unlocked;
            set
            {
                if (unlocked == value) return;
                unlocked = value;
                OnLockChanged?.Invoke();
            }
        }

        /// <summary>
        /// Whole steps of giftProgress; setting goes through GiftProgressApplyChange.
        /// </summary>
        public int GiftProgress
        {
            get => (int)giftProgress;
            set => GiftProgressApplyChange(value - giftProgress);
        }

        /// <summary>
        /// The level that gives this gift item, or Constants.ClearString when no level does.
        /// </summary>
        public string ReceivingLevelNumber => giftUnlockLevel > 0 ? giftUnlockLevel.ToString() : Constants.ClearString;

        public bool GiftProgressFilled()
            => giftProgress >= 100;

        /// <summary>
        /// The result is clamped to 0..100, so a negative value can drain progress. For example, 90
        /// + 25 stores 100. The event fires even when clamping leaves the value unchanged.
        /// </summary>
        public void GiftProgressApplyChange(float value)
        {
            giftProgress = Mathf.Clamp(giftProgress + value, 0, 100f);
            amountGiftsChanged?.Invoke(GiftProgress);
        }

        public void UnlockItem()
        {
            unlocked = true;
            OnLockChanged?.Invoke();
        }

        /// <summary>
        /// There is no clamp against adsWatchAmountToUnlock. Listeners get the new running total,
        /// not the delta.
        /// </summary>
        public void ApplyChangeAdsWatchedAmount(int value)
        {
            adsWatchedAmount += value;
            OnAdsWatchedAmountChanged?.Invoke(adsWatchedAmount);
        }

        public WeaponItemDataSerialization GetSerializationObject() =>
            new WeaponItemDataSerialization(this);

        public void ClearEvents()
        {
            amountGiftsChanged = null;
            OnLockChanged = null;
        }

        /// <summary>
        /// This also runs as Unity's Reset message. It zeroes only gift progress, and unlock and ad
        /// counts are kept.
        /// </summary>
        [ContextMenu("Reset")]
        void Reset() =>
            giftProgress = 0;

        /// <summary>
        /// This has the same effect as UnlockItem, including raising OnLockChanged for any subscribers.
        /// </summary>
        [ContextMenu("ForceUnlock")]
        public void Unlock()
        {
            unlocked = true;
            OnLockChanged?.Invoke();
        }
    }
}
