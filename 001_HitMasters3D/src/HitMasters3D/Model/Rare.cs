using System;
using UnityEngine;

namespace HitMasters3D.Model
{
    [Serializable]
    public class Rare
    {
        /// <summary>
        /// The key differs from Common's, so each rarity keeps its own stored price.
        /// </summary>
        private const string purchasePriceKey = "RarePurchasePrice";

        /// <summary>
        /// GameManager uses this as the cap for the saved adRevenue on a late win.
        /// </summary>
        public int adRevenue;
        public int purchaseStartPrice;
        public int purchaseIncreaseFactor;

        /// <summary>
        /// Until the first increase is saved, this returns purchaseStartPrice.
        /// </summary>
        public int PurchasePrice
        {
            get => PlayerPrefs.GetInt(purchasePriceKey, purchaseStartPrice);
            private set => PlayerPrefs.SetInt(purchasePriceKey, value);
        }

        /// <summary>
        /// The price of a random unlock in the shop's rare tab.
        /// </summary>
        public int UnlockPriceInCoins => PurchasePrice;

        /// <summary>
        /// The money a rewarded video pays in the rare tab.
        /// </summary>
        public int Reward => adRevenue;

        /// <summary>
        /// The multiplier is never below 2. For example, a factor of 50 gives 1 + 0 = 1, which is
        /// raised to 2.
        /// </summary>
        public void IncreasePurchasePrice()
        {
            PurchasePrice *= Mathf.Max(2, 1 + (purchaseIncreaseFactor / 100));
        }
    }
}
