using System;

namespace HitMasters3D.Model
{
	/// <summary>
	/// Per-weapon saved state: selection, unlock, gift and ad-unlock progress.
	/// </summary>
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
	}
}
