/*
 * Keeps the weapon items' unlock, selection and gift state, and saves it as JSON under the
 * persistent data path. On Awake the serialized items are copied into
 * SaveManager.Settings.WeaponItemsData, saved records are put back on them by position, and a
 * random locked item becomes the gift if none was saved. Level events drive the gift:
 * LoadNextLevel raises the gift's progress when the level equals NextGiftUnlockLevel, and the Win
 * that follows unlocks and selects the gift once progress reaches CurrentWeaponGiftNeedKill.
 * Selection changes, unlocks and gift changes end in SaveData, which rewrites the whole list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using HitMasters3D.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace HitMasters3D.Manager
{
    /// <summary>
    /// An order of -1000 runs this Awake before scripts with a higher order, so the list,
    /// SelectedItem and GiftItem are filled before those scripts read them.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class ItemsManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one kept.
        /// </summary>
        public static ItemsManager Instance;
        public static WeaponItemData SelectedItem { get; private set; }
        public static WeaponItemData GiftItem { get; private set; }
        /// <summary>
        /// False once every item is unlocked, because SetNextGiftItem then sets GiftItem to null.
        /// </summary>
        public static bool GiftItemExists => GiftItem != null;
        private const string _saveFileName = "ItemsData";

        /// <summary>
        /// Every weapon item, in the order their saved states are written.
        /// </summary>
        [SerializeField] private WeaponItemData[] weaponItems = new WeaponItemData[0];

        /// <summary>
        /// Only the item equal to itemData keeps its selected flag and every other item loses it,
        /// then the list is saved; a null clears every flag.
        /// </summary>
        public static void SetSelectedItem(WeaponItemData itemData)
        {
            SelectedItem = itemData;
            SaveManager.Settings.WeaponItemsData.ForEach(item => item.selected = item == itemData);
            SaveData();
        }

        private void Awake()
        {
            Instance = this;
            // The list lives in shared settings, so it is cleared first to keep items from being
            // added twice when Awake runs again.
            SaveManager.Settings.WeaponItemsData.Clear();
            SaveManager.Settings.WeaponItemsData.AddRange(weaponItems);
            // Must follow AddRange, since LoadData matches saved records to items by index.
            LoadData();
            // A gift chosen here is not written to disk until the next SaveData.
            if (!GiftItemExists && !AllItemsUnlocked()) SetNextGiftItem();
        }

        private void OnEnable()
        {
            LevelStatesManager.LoadNextLevel += OnLoadNextLevel;
            LevelStatesManager.Win += OnLevelWin;
            // Every unlock (the shop's, a gift's) is saved at once.
            foreach (var item in weaponItems) item.OnLockChanged += SaveData;
        }

        private void OnDisable()
        {
            LevelStatesManager.LoadNextLevel -= OnLoadNextLevel;
            LevelStatesManager.Win -= OnLevelWin;
            foreach (var item in weaponItems) item.OnLockChanged -= SaveData;
        }

        public static bool GiftProgressFilled()
        {
            // This is an exact equality, so progress above the needed count does not read as
            // filled.
            return GiftItem.GiftProgress == SaveManager.Settings.CurrentWeaponGiftNeedKill;
        }

        public static bool AllItemsUnlocked()
        {
            // An empty list counts as all unlocked (0 == 0), which leaves no gift.
            return SaveManager.Settings.WeaponItemsData.Count(item => item.Unlocked) ==
                   SaveManager.Settings.WeaponItemsData.Count;
        }

        public void UnlockAndSelectActiveGiftItem()
        {
            if (GiftItemExists)
            {
                GiftItem.Unlocked = true;
                SetSelectedItem(GiftItem);
                SaveManager.Settings.NeverTookWeapon = false;
            }
            else Debug.LogWarning("There isn't gift item to unlock");
        }

        public void LoseActiveGiftItem()
        {
            // Only the progress goes back to 0; the item stays the gift.
            if (GiftItemExists) GiftItem.GiftProgress = 0;
            else Debug.LogWarning("There isn't gift item to lose");
        }

        private void SetNextGiftUnlockLevel(WeaponItemData itemData)
        {
            // Each gift moves the next reward level 15 further on, e.g. from 15 to 30.
            SaveManager.Settings.NextGiftUnlockLevel += 15;
            Debug.Log($"NextWeaponGiftUnlockLevel = {SaveManager.Settings.NextGiftUnlockLevel}");
            var index = SaveManager.Settings.WeaponItemsData.FindIndex(item => item.ID == itemData.ID);
            if (index != SaveManager.Settings.WeaponItemsData.Count - 1) return;
            for (var i = 0; i < SaveManager.Settings.WeaponItemsData.Count; i++)
                if (!SaveManager.Settings.WeaponItemsData[i].Unlocked)
                {
                    SaveManager.Settings.WeaponItemsData[i].IsGift = true;
                    break;
                }
        }

        private void OnGiftProgressChanged(WeaponItemData data)
        {
            // Returns until the kill count is met; e.g. with 3 needed, progress values of 1 and 2
            // leave the gift in place.
            if (data.GiftProgress != SaveManager.Settings.CurrentWeaponGiftNeedKill) return;
            UnlockAndSelectActiveGiftItem();
            GameEvents.InvokeGiftProgressChanged();
            // The unlock has already run, so when SetNextGiftItem picks the next gift the won item
            // is no longer among the locked candidates.
            SetNextGiftUnlockLevel(data);
            SetNextGiftItem();
            SaveData();
        }

        private void SetNextGiftItem()
        {
            if (AllItemsUnlocked()) GiftItem = null;
            else
            {
                List<WeaponItemData> locked =
                    SaveManager.Settings.WeaponItemsData.FindAll(item => item.Unlocked == false);
                // With ints, Random.Range leaves out the upper bound, so the index runs from 0 to
                // Count - 1; locked is not empty because AllItemsUnlocked was false.
                WeaponItemData item = locked[UnityEngine.Random.Range(0, locked.Count)];
                // Clearing every flag first leaves exactly one item marked as the gift.
                SaveManager.Settings.WeaponItemsData.ForEach(data => data.IsGift = false);
                item.IsGift = true;
                GiftItem = item;
            }
        }

        private void OnLoadNextLevel()
        {
            // Example: at level 30 with NextGiftUnlockLevel 30 the flag is set and progress rises
            // by one; OnLevelWin later reads the same flag.
            SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel =
                SaveManager.Settings.Level == SaveManager.Settings.NextGiftUnlockLevel;
            // With every item unlocked there is no gift to give.
            if (!GiftItemExists) SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel = false;
            Debug.Log($"SaveManager.Settings.Level = {SaveManager.Settings.Level}");
            if (SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel) GiftItem.GiftProgress++;
        }

        private void OnLevelWin()
        {
            if (SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel) OnGiftProgressChanged(GiftItem);
        }

        private void OnDestroy()
        {
            // The flag lives in shared settings, so it is reset when this manager goes away.
            SaveManager.Settings.UIsData.GiftData.ShowRewardAfterLevel = false;
        }

        public static void ShowPath()
        {
            Debug.Log(GetFilePath());
        }

        public static void SaveData()
        {
            // Every item is written, since the order of the records tells the items apart.
            WeaponItemDataSerializationArray data = new WeaponItemDataSerializationArray(
                    SaveManager.Settings.WeaponItemsData.ToArray());
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(GetFilePath(), JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// Puts the saved states back on the items and finds the selected item and the gift again.
        /// </summary>
        private static void LoadData()
        {
            var items = SaveManager.Settings.WeaponItemsData;
            if (File.Exists(GetFilePath()))
            {
                var data = JsonConvert.DeserializeObject<WeaponItemDataSerializationArray>(File.ReadAllText(GetFilePath()));
                // Only the shorter length is applied: items past the saved records keep their
                // serialized values, and extra records are ignored.
                for (int i = 0; i < Mathf.Min(items.Count, data.array.Length); i++)
                    data.array[i].ApplyTo(items[i]);
            }

            // Find returns null when no item is flagged; without a save file the flags come from
            // the serialized items.
            SelectedItem = items.Find(item => item.selected);
            GiftItem = items.Find(item => item.IsGift);
        }

        private static string GetFilePath()
        {
            return Path.Combine(Application.persistentDataPath, _saveFileName + ".json");
        }
    }
}
