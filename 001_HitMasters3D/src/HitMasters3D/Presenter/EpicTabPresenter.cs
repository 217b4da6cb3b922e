/*
 * Shows a watch-ads text and a rewarded-video unlock button while the tab's selected item is
 * locked, and hides both otherwise. Enabling subscribes to the selection event of every item
 * presenter in the grid, inactive ones included. Disabling unsubscribes them before the base
 * teardown runs. A completed video unlocks the selected item and re-runs the selection handler,
 * which then finds it unlocked and hides the text and button.
 */
using HitMasters3D.Model;
using HitMasters3D.Repository;
using HitMasters3D.Systems;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HitMasters3D.Presenter
{
    public class EpicTabPresenter : TabPresenter
    {
        [SerializeField] private Button unlockRVButton;
        [SerializeField] private TMP_Text watchAdsToUnlockText;
        
        private WeaponItemData _selectedItemData;

        private void OnEnable()
        {
            foreach (var member in grid.GetComponentsInChildren<ItemPresenter>(true))
            {
                member.OnSelecting += OnSelecting;
            }
        }
        
        protected override void OnDisable()
        {
            foreach (var member in grid.GetComponentsInChildren<ItemPresenter>(true))
            {
                member.OnSelecting -= OnSelecting;
            }
            
            base.OnDisable();
            if (unlockRVButton != null)
                unlockRVButton.onClick.RemoveAllListeners();
        }

        private void OnUnlockRVButtonClicked()
        {
            _maxSdkService.CallRewardedVideo(() =>
            {
                // The field is read when the video completes, so this unlocks whichever item is
                // selected at that moment, not necessarily the one selected at the click.
                _selectedItemData.Unlock();
                // Unlocked now, it offers no more videos.
                OnSelecting(_selectedItemData);
            });
        }
        
        private void OnSelecting(WeaponItemData data)
        {
            _selectedItemData = data;
            
            if (_selectedItemData.IsLocked == false)
            {
                watchAdsToUnlockText.gameObject.SetActive(false);
                unlockRVButton.gameObject.SetActive(false);
                return;
            }
            
            ShowWatchAdsToUnlockText();
            ShowUnlockRVButtonButton();
        }

        private void ShowWatchAdsToUnlockText()
        {
            watchAdsToUnlockText.gameObject.SetActive(true);
        }

        private void ShowUnlockRVButtonButton()
        {
            unlockRVButton.gameObject.SetActive(true);
            // Removing before adding keeps exactly one listener however often locked items are
            // selected, so one click requests one video.
            unlockRVButton.onClick.RemoveListener(OnUnlockRVButtonClicked);
            unlockRVButton.onClick.AddListener(OnUnlockRVButtonClicked);
        }
    }
}
