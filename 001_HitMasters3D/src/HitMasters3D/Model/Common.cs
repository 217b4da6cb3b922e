/*
 * Holds the common tab's purchase price, persisted in PlayerPrefs and starting at
 * purchaseStartPrice until first saved.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Model
{
    [Serializable]
    public class Common
    {
        private const string purchasePriceKey = "CommonPurchasePrice";

        public int purchaseStartPrice;
        public int purchaseIncreaseFactor;

        public int PurchasePrice
        {
            get => PlayerPrefs.GetInt(purchasePriceKey, purchaseStartPrice);
            private set => PlayerPrefs.SetInt(purchasePriceKey, value);
        }

        /// <summary>
        /// The price of a random unlock in the shop's common tab.
        /// </summary>
        public int BoostPriceInCoins => PurchasePrice;

        public void IncreasePurchasePrice()
        {
            // The factor uses integer division, so the multiplier is at least 2; a factor of 150
            // gives 1 + 1 = 2 and doubles the price, and a factor of 250 gives 3 and triples it.
            PurchasePrice *= Mathf.Max(2, 1 + (purchaseIncreaseFactor / 100));
        }
    }
}
