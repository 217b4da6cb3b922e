using System;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Repository
{
    /// <summary>
    /// The panel that opens a shop tab; the end of its opening animation reports that tab launched.
    /// </summary>
    public class OpenReceivingScreenPanel : MonoBehaviour
    {
        public static event Action CommonTabPresenterLaunched;
        public static event Action RareTabPresenterLaunched;

        [SerializeField] private WeaponItemData.RarityType tab;

        /// <summary>
        /// Called by the opening animation's last frame.
        /// </summary>
        public void OnOpenAnimationFinished()
        {
            if (tab == WeaponItemData.RarityType.Common)
                CommonTabPresenterLaunched?.Invoke();
            else if (tab == WeaponItemData.RarityType.Rare)
                RareTabPresenterLaunched?.Invoke();
        }
    }
}
