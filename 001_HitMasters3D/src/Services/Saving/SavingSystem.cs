/*
 * Saves and loads only adRevenue, under one PlayerPrefs key; a device with nothing saved loads it
 * as 0.
 */
using UnityEngine;

namespace Services.Saving
{
    /// <summary>
    /// The saved game data, kept in PlayerPrefs.
    /// </summary>
    public static class SavingSystem
    {
        public class GameData
        {
            public int adRevenue;
        }

        private const string adRevenueKey = "adRevenue";

        public static GameData LoadGameData() => new GameData { adRevenue = PlayerPrefs.GetInt(adRevenueKey) };

        public static void SaveGameData(GameData data) => PlayerPrefs.SetInt(adRevenueKey, data.adRevenue);
    }
}
