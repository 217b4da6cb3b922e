using System.Collections.Generic;
using HitMasters3D.Model;
using UnityEngine;

/// <summary>
/// The player's saved progress: the level and the gift counters in PlayerPrefs, the weapon items
/// as ItemsManager loads and saves them.
/// </summary>
public static class SaveManager
{
    public class GiftUIData
    {
        /// <summary>
        /// Whether the level being played gives gift progress; not saved.
        /// </summary>
        public bool ShowRewardAfterLevel { get; set; }
    }

    public class UIData
    {
        public GiftUIData GiftData { get; } = new GiftUIData();
    }

    public class SettingsData
    {
        public List<WeaponItemData> WeaponItemsData { get; } = new List<WeaponItemData>();

        public UIData UIsData { get; } = new UIData();

        /// <summary>
        /// The gift progress that unlocks the gift item.
        /// </summary>
        public int CurrentWeaponGiftNeedKill
        {
            get => PlayerPrefs.GetInt(nameof(CurrentWeaponGiftNeedKill), 1);
            set => PlayerPrefs.SetInt(nameof(CurrentWeaponGiftNeedKill), value);
        }

        public int NextGiftUnlockLevel
        {
            get => PlayerPrefs.GetInt(nameof(NextGiftUnlockLevel), 15);
            set => PlayerPrefs.SetInt(nameof(NextGiftUnlockLevel), value);
        }

        public bool NeverTookWeapon
        {
            get => PlayerPrefs.GetInt(nameof(NeverTookWeapon), 1) == 1;
            set => PlayerPrefs.SetInt(nameof(NeverTookWeapon), value ? 1 : 0);
        }

        /// <summary>
        /// The number of the level being played, from 1.
        /// </summary>
        public int Level
        {
            get => PlayerPrefs.GetInt(nameof(Level), 1);
            set => PlayerPrefs.SetInt(nameof(Level), value);
        }
    }

    public static SettingsData Settings { get; } = new SettingsData();
}
