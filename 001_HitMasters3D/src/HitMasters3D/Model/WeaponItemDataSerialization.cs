/*
 * Plain save record of one weapon item's selection, unlock, gift and ad-watch progress. The data
 * constructor snapshots nine fields from a WeaponItemData and ApplyTo writes the same nine back,
 * so a field added to one list but not the other is dropped on save or load.
 */
using System;

namespace HitMasters3D.Model
{
	[Serializable]
	public class WeaponItemDataSerialization
	{
		public bool selected;
		public bool unlocked;
		public bool activeGift;
		public float giftProgress;
		public int giftUnlockLevel;
		public bool unlocksAsGift;
		public bool unlocksWatchingAd;
		public int adsWatchAmountToUnlock;
		public int adsWatchedAmount;

		/// <summary>
		/// Empty constructor so serializers can create the object before filling its fields.
		/// </summary>
		public WeaponItemDataSerialization()
		{
		}

		public WeaponItemDataSerialization(WeaponItemData data)
		{
			selected = data.selected;
			unlocked = data.unlocked;
			activeGift = data.activeGift;
			giftProgress = data.giftProgress;
			giftUnlockLevel = data.giftUnlockLevel;
			unlocksAsGift = data.unlocksAsGift;
			unlocksWatchingAd = data.unlocksWatchingAd;
			adsWatchAmountToUnlock = data.adsWatchAmountToUnlock;
			adsWatchedAmount = data.adsWatchedAmount;
		}

		/// <summary>
		/// Puts the saved state back on the item.
		/// </summary>
		public void ApplyTo(WeaponItemData data)
		{
			data.selected = selected;
			data.unlocked = unlocked;
			data.activeGift = activeGift;
			data.giftProgress = giftProgress;
			data.giftUnlockLevel = giftUnlockLevel;
			data.unlocksAsGift = unlocksAsGift;
			data.unlocksWatchingAd = unlocksWatchingAd;
			data.adsWatchAmountToUnlock = adsWatchAmountToUnlock;
			data.adsWatchedAmount = adsWatchedAmount;
		}
	}
}
