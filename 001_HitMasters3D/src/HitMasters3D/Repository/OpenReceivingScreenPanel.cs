using System;
using System.Collections;
using HitMasters3D.Model;
using UnityEngine;

namespace HitMasters3D.Repository
{
    /// <summary>
    /// The panel that opens a shop tab: each time it shows, it grows to its size on unscaled time,
    /// and the end of that opening reports that tab launched.
    /// </summary>
    public class OpenReceivingScreenPanel : MonoBehaviour
    {
        public static event Action CommonTabPresenterLaunched;
        public static event Action RareTabPresenterLaunched;

        [SerializeField] private WeaponItemData.RarityType tab;
        [SerializeField] private float openDuration = 0.3f;

        private Vector3 _scale;

        private void Awake()
        {
            _scale = transform.localScale;
        }

        private void OnEnable()
        {
            StartCoroutine(OpenRoutine());
        }

        private IEnumerator OpenRoutine()
        {
            // The tabs listen from their Start, so the report comes one frame later at the earliest.
            transform.localScale = Vector3.zero;
            yield return null;
            for (float time = 0f; time < openDuration; time += Time.unscaledDeltaTime)
            {
                transform.localScale = _scale * (time / openDuration);
                yield return null;
            }
            transform.localScale = _scale;
            OnOpenAnimationFinished();
        }

        /// <summary>
        /// The last frame of the opening.
        /// </summary>
        public void OnOpenAnimationFinished()
        {
            if (tab == WeaponItemData.RarityType.Common)
                CommonTabPresenterLaunched?.Invoke();
            else if (tab == WeaponItemData.RarityType.Rare)
                RareTabPresenterLaunched?.Invoke();
        }

        private void OnDestroy()
        {
            // The tab that listens lives in the panel's scene and cannot unsubscribe: its handler
            // goes with the panel, so a later shop visit does not call a destroyed tab.
            if (tab == WeaponItemData.RarityType.Common)
                CommonTabPresenterLaunched = null;
            else if (tab == WeaponItemData.RarityType.Rare)
                RareTabPresenterLaunched = null;
        }
    }
}
