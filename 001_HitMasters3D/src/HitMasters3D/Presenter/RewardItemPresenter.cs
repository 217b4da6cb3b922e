/*
 * Item presenter that also marks the level number at which the item is received, hiding that mark
 * when the item has none or once it is unlocked.
 */
using System;
using DG.Tweening;
using HitMasters3D.Model;
using HitMasters3D.Systems;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HitMasters3D.Presenter
{
    public class RewardItemPresenter : ItemPresenter
    {
        [SerializeField] private RectTransform rewardingLevelMarkRoot;
        [SerializeField] private TMP_Text rewardingLevelNumMarkText;
        
        public override void Init(WeaponItemData itemData)
        {
            base.Init(itemData);
            string rewardingLevel = _itemData.ReceivingLevelNumber;
            // Constants.ClearString stands for an item without a receiving level; in that case the
            // whole mark root is hidden rather than given text.
            if (rewardingLevel != Constants.ClearString)
                rewardingLevelNumMarkText.text = rewardingLevel;
            else
                rewardingLevelMarkRoot.gameObject.SetActive(false);
        }
        
        protected override void OnUnlocked()
        {
            base.OnUnlocked();
            rewardingLevelMarkRoot.gameObject.SetActive(false);
        }
    }
}
