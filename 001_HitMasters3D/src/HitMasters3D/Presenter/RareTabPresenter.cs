using System;
using HitMasters3D.Model;
using HitMasters3D.Repository;
using HitMasters3D.Systems;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace HitMasters3D.Presenter
{
    public class RareTabPresenter : TabPresenter
    {
        [SerializeField] private Button unlockRandomWithMoneyButton;
        [SerializeField] private Text unlockRandomWithMoneyAmountText;
        [SerializeField] private Button earnMoneyRVButton;
        [SerializeField] private TMP_Text earnMoneyRVButtonMoneyAmountText;

        private Rare _data;

        private void OnEnable()
        {
            _data = _modelController.GetData(LevelEventHandlerProvider.LevelManager.RareData.AssetGuid);
            
            unlockRandomWithMoneyAmountText.text =
                _data.UnlockPriceInCoins.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
            unlockRandomWithMoneyButton.onClick.AddListener(OnUnlockRandomWithMoneyButtonClicked);
            
            earnMoneyRVButtonMoneyAmountText.text =
                _data.Reward.ToString("#,##0");
            earnMoneyRVButton.onClick.AddListener(OnEarnMoneyRVButtonClicked);
            
            unlockRandomWithMoneyButton.interactable = _playerInventoryService.Coins >= _data.UnlockPriceInCoins;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            if (unlockRandomWithMoneyButton != null)
                unlockRandomWithMoneyButton.onClick.RemoveAllListeners();
            if (earnMoneyRVButton != null)
                earnMoneyRVButton.onClick.RemoveAllListeners();
        }

        private void Start()
        {
            BlockAllButtons();

            void OnRareTabOpenAnimFinished()
            {
                UnblockAllButtons();
                _audioService.StopSound(SoundID.constant_default_store_tab);                
                _audioService.PlaySound(SoundID.constant_rare_store_tab, 0.5f, 0f, 1f, true);
            }
            OpenReceivingScreenPanel.RareTabPresenterLaunched += OnRareTabOpenAnimFinished;
        }

        private void OnUnlockRandomWithMoneyButtonClicked()
        {
            BlockAllButtons();

            _playerInventoryService.Coins -= _data.UnlockPriceInCoins;
            _data.IncreasePurchasePrice();
            unlockRandomWithMoneyAmountText.text =
                _data.UnlockPriceInCoins.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);

            UnlockRandomItem();
            UnblockAllButtons();
        }

        private void OnEarnMoneyRVButtonClicked()
        {
            BlockAllButtons();
#if UNITY_EDITOR
            _playerInventoryService.Coins += _data.Reward;
            UnblockAllButtons();
            return;
#endif
            
            _maxSdkService.CallRewardedVideo(() =>
            {
                _playerInventoryService.Coins += _data.Reward;
            }, UnblockAllButtons);
        }

        public override void BlockAllButtons()
        {
            unlockRandomWithMoneyButton.interactable = false;
            earnMoneyRVButton.interactable = false;
        }

        public override void UnblockAllButtons()
        {
            if (IsUnlocking) return;
            unlockRandomWithMoneyButton.interactable =
                CanUnlockRandomItem() && _playerInventoryService.Coins >= _data.UnlockPriceInCoins;
            earnMoneyRVButton.interactable = true;
        }
    }
}
