using System;
using HitMasters3D.Model;
using HitMasters3D.Repository;
using HitMasters3D.Systems;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace HitMasters3D.Presenter
{
    public class CommonTabPresenter : TabPresenter
    {
        [SerializeField] private Button unlockRandomRVButton;
        [SerializeField] private Button unlockRandomWithMoneyButton;
        [SerializeField] private Text unlockRandomWithMoneyAmountText;

        private Common _data;

        private void OnEnable()
        {
            _data = _modelController.GetData(LevelEventHandlerProvider.LevelManager.WeaponBoostData.AssetGuid);

            bool canRandomUnlock = CanUnlockRandomItem();
            unlockRandomRVButton.gameObject.SetActive(canRandomUnlock);
            unlockRandomRVButton.onClick.AddListener(OnUnlockRandomRVButtonClicked);

            unlockRandomWithMoneyAmountText.text =
                _data.BoostPriceInCoins.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
            unlockRandomWithMoneyButton.onClick.AddListener(OnUnlockRandomWithMoneyButtonClicked);

            unlockRandomWithMoneyButton.interactable = _playerInventoryService.Coins >= _data.BoostPriceInCoins;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (unlockRandomRVButton != null)
                unlockRandomRVButton.onClick.RemoveAllListeners();
            if (unlockRandomWithMoneyButton != null)
                unlockRandomWithMoneyButton.onClick.RemoveAllListeners();
        }

        private void Start()
        {
            BlockAllButtons();
            void OnCommonTabOpenAnimFinished()
            {
                UnblockAllButtons();
                _audioService.StopSound(SoundID.constant_default_store_tab);                
                _audioService.PlaySound(SoundID.constant_common_store_tab, 0.5f, 0f, 1f, true);
            }
            
            OpenReceivingScreenPanel.CommonTabPresenterLaunched += OnCommonTabOpenAnimFinished;
        }

        private void OnUnlockRandomRVButtonClicked()
        {
            BlockAllButtons();
#if UNITY_EDITOR
            UnlockRandomItem();
            _eventBus.RaiseEvent(new BurgerSystem.ItemsUpdated());
            UnblockAllButtons();
            return;
#endif

            _maxSdkService.CallRewardedVideo(() =>
            {
                UnlockRandomItem();
                _eventBus.RaiseEvent(new BurgerSystem.ItemsUpdated());
            }, UnblockAllButtons);
        }

        private void OnUnlockRandomWithMoneyButtonClicked()
        {
            BlockAllButtons();

            _playerInventoryService.Coins -= _data.BoostPriceInCoins;
            _data.IncreasePurchasePrice();
            unlockRandomWithMoneyAmountText.text =
                _data.BoostPriceInCoins.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
            
            UnlockRandomItem();
            UnblockAllButtons();
        }

        public override void BlockAllButtons()
        {
            unlockRandomRVButton.interactable = false;
            unlockRandomWithMoneyButton.interactable = false;
        }

        public override void UnblockAllButtons()
        {
            if (IsUnlocking) return;
            unlockRandomRVButton.interactable = CanUnlockRandomItem();
            unlockRandomWithMoneyButton.interactable =
                CanUnlockRandomItem() && _playerInventoryService.Coins >= _data.BoostPriceInCoins;
        }
    }
}
