/*
 * Base shop tab: Awake pulls its services from Context and fills the grid with one presenter per
 * weapon item of its rarity, forwarding each item's selection as ItemSelecting. UnlockRandomItem
 * flashes the locked items in shuffled order, unlocks one at random, then calls UnblockAllButtons;
 * subclasses override that and BlockAllButtons, and check IsUnlocking so buttons stay blocked
 * during the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Services;
using HitMasters3D.Model;
using HitMasters3D.Service;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Random = System.Random;

namespace HitMasters3D.Presenter
{
    public class TabPresenter : MonoBehaviour
    {
        /// <summary>
        /// Raised with an item's data whenever any presenter created by FillGrid raises its own
        /// OnSelecting.
        /// </summary>
        public event Action<WeaponItemData> ItemSelecting;
        
        [SerializeField] public WeaponItemData.RarityType RarityType;
        
        [SerializeField] protected GridLayoutGroup grid;
        [SerializeField] private ItemPresenter itemPresenter;
        [SerializeField] private RewardItemPresenter rewardItemPresenter;
        [SerializeField] private AdItemPresenter adItemPresenter;
        [SerializeField] private float itemInitRate;
        private Image bgImage;
        
        private Coroutine _itemsInitRoutine;

        // The shop's services, registered by ShopManager (the event bus by the boot's Global).
        protected ModelController _modelController;
        protected PlayerInventoryService _playerInventoryService;
        protected AudioService _audioService;
        protected MaxSdkService _maxSdkService;
        protected IEventProvider _eventBus;

        /// <summary>
        /// True while a random unlock runs; the tab's buttons stay blocked until it ends.
        /// </summary>
        protected bool IsUnlocking { get; private set; }

        private void Awake()
        {
            bgImage = GetComponent<Image>();
            _modelController = Context.GetService<ModelController>();
            _playerInventoryService = Context.GetService<PlayerInventoryService>();
            _audioService = Context.GetService<AudioService>();
            _maxSdkService = Context.GetService<MaxSdkService>();
            _eventBus = Context.GetService<IEventProvider>();
            // The tab shows the weapon items of its rarity.
            FillGrid(SaveManager.Settings.WeaponItemsData.FindAll(item => item.rarityType == RarityType).ToArray());
        }

        protected virtual void OnDisable()
        {
            // Disabling stops the unlock's coroutine.
            IsUnlocking = false;
            ClearGrid();
        }

        public void FillGrid(WeaponItemData[] itemsData)
        {
            foreach (var itemData in itemsData)
            {
                ItemPresenter item;
                // The RV-lock flag is tested first, so an item that has both flags gets the ad
                // prefab.
                if (itemData.IsLockedByRV)
                {
                    // Every presenter is parented to the grid's first child, keeping the prefab's
                    // world position.
                    item = Instantiate(adItemPresenter, grid.transform.GetChild(0), true);
                    item.Init(itemData);
                }
                else if (itemData.IsUnlockedByReward)
                {
                    item = Instantiate(rewardItemPresenter, grid.transform.GetChild(0), true);
                    item.Init(itemData);
                }
                else
                {
                    item = Instantiate(itemPresenter, grid.transform.GetChild(0), true);
                    item.Init(itemData);
                }

                // Relays the item's selection through the tab, so listeners subscribe once to the
                // tab instead of to each item.
                item.OnSelecting += data => ItemSelecting?.Invoke(data);
                
                item.gameObject.name = "Item_" + itemData.ModelAsset.AssetGUID;
            }
        }

        public void ClearGrid()
        {
            // Index 0 is skipped, so the first child and everything under it survive; Destroy is
            // deferred to the end of the frame, so childCount stays stable during the loop.
            for (int i = 0; i < grid.transform.childCount; i++)
                if (i != 0)
                    Destroy(grid.transform.GetChild(i).gameObject);
        }

        public void DeselectAllItems()
        {
            foreach (ItemPresenter item in grid.GetComponentsInChildren<ItemPresenter>())
                item.Deselect();
        }

        public void UnlockRandomItem()
        {
            // Passing true includes inactive presenters; only locked ones become candidates.
            List<ItemPresenter> items = grid.GetComponentsInChildren<ItemPresenter>(true)
                .Where(item => item.IsLocked).
                ToList();

            IsUnlocking = true;
            Random random = new Random();
            // Sorting on a random key shuffles the flash order, e.g. A, B, C might flash as C, A,
            // B.
            items = items.OrderBy(item => random.Next()).ToList();
            StartCoroutine(RandomItemSelectionRoutine(items, () =>
            {
                // The unlocked item comes from a separate random index, independent of the flash
                // order.
                var item = items[new System.Random().Next(items.Count)];
                item.Unlock();
                // Cleared before the call, because the overrides return early while it is set.
                IsUnlocking = false;
                UnblockAllButtons();
            }));
        }
        
        private IEnumerator RandomItemSelectionRoutine(List<ItemPresenter> items, Action onEnd)
        {
            // Highlights each item 0.1 s apart in real time, so Time.timeScale has no effect; with
            // 5 items that is 0.5 s plus the 0.7 s hold, 1.2 s before all are deselected.
            foreach (ItemPresenter item in items)
            {
                item.ShowSelection();
                yield return new WaitForSecondsRealtime(0.1f);
            }
            yield return new WaitForSecondsRealtime(0.7f);
            
            foreach (ItemPresenter item in items)
                item.Deselect();
            
            onEnd();
        }

        private IEnumerator PerformItemsAppearenceRoutine(List<ItemPresenter> items)
        {
            // Hides all grid children but the first, then shows the given items one by one,
            // itemInitRate real-time seconds apart.
            for (int i = 0; i < grid.transform.childCount; i++)
                if (i != 0)
                    grid.transform.GetChild(i).gameObject.SetActive(false);
            
            foreach (var item in items)
            {
                item.gameObject.SetActive(true);
                yield return new WaitForSecondsRealtime(itemInitRate);
            }
        }

        public bool CanUnlockRandomItem()
        {
            // Unlike UnlockRandomItem, this counts only active presenters, since
            // GetComponentsInChildren excludes inactive ones by default.
            return Array.FindAll(grid.GetComponentsInChildren<ItemPresenter>(), item => item.IsLocked).Length > 0;
        }

        public virtual void BlockAllButtons() { }
        
        public virtual void UnblockAllButtons() { }
    }
}
