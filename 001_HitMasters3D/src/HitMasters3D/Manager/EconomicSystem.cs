/*
 * Keeps the player's money in PlayerPrefs and raises MoneyAmountChanged with the new total after
 * each change.
 */
using System;
using UnityEngine;

namespace HitMasters3D.Manager
{
    public static class EconomicSystem
    {
        public static event Action<int> MoneyAmountChanged;

        public static int MoneyAmount
        {
            get => PlayerPrefs.GetInt(key);
            private set { PlayerPrefs.SetInt(key, value); MoneyAmountChanged?.Invoke(value); }
        }

        /// <summary>
        /// Adds value to the stored amount and may be negative; for example, 50 plus 20 saves 70
        /// and raises the event with 70.
        /// </summary>
        public static void ApplyChange(int value)
        {
            MoneyAmount += value;
        }

        private const string key = "MoneyAmount";
    }
}
