using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Module.MarketingSDK;

namespace Module.MarketingSDK
{
    public static class AdsManager
    {
        /// <summary>
        /// Subscribers receive the requesting object first, then the ad type it concerns.
        /// </summary>
        public static event Action<object, AdType> OnAdShowed;
        public static event Action<object, AdType> OnAdHided;
        public static event Action<object, AdType> OnAdFailed;
        public static event Action OnAdAvailabilityChanged;
        /// <summary>
        /// Reward events carry a placement string instead of an ad type.
        /// </summary>
        public static event Action<object, string> OnShouldGiveReward;


        /// <summary>
        /// Passed to SetData together with the ad implementation. SetGamePaused takes a paused flag
        /// and an object.
        /// </summary>
        public class InitialData
        {
            internal Action<bool, object> SetGamePaused;
            internal AdsLimiter adsLimiter;
        }

        public static bool CanProposeAdsInGame()
        {
            return initialData != null && initialData.adsLimiter.CanProposeAdsInGame;
        }
        
        public static bool IsAdAvailable(AdType adType)
        {
            return adsImplementation != null && initialData.adsLimiter.IsAdProposeAvailable(adType) &&
                   adsImplementation.IsAdAvailable(adType);
        }

        private static InitialData initialData;
        private static IAdsImplementation adsImplementation;
        /// <summary>
        /// Each ad type has its own requester slot, so each type records its requester separately.
        /// </summary>
        private static object requestedRewardedVideoHandler;
        private static object requestedInterstitialHandler;
        private static object requestedBannerHandler;
        /// <summary>
        /// Pairs a requester object with its callback. The initial capacity of one fits a single
        /// entry before the list grows.
        /// </summary>
        private static readonly List<(object, Action)> callbacks = new List<(object, Action)>(1);
        
        public static void SetData(InitialData _initialData, IAdsImplementation _adsImplementation)
        {
            initialData = _initialData;
            adsImplementation = _adsImplementation;
        }
        
        internal static void Initialize([Optional] Action callback)
        {
            adsImplementation.OnAdShowedEvent += OnAdShowedEvent;
            adsImplementation.OnAdHidedEvent += OnAdHidedEvent;
            adsImplementation.OnAdShowFailedEvent += OnAdShowFailedEvent;
            adsImplementation.OnAdAvailabilityChangedEvent += OnAdAvailabilityChangedEvent;
            adsImplementation.OnShouldGiveRewardEvent += OnShouldGiveRewardEvent;
            initialData.adsLimiter.Initialize();
            adsImplementation.Initialize(() =>
            {
                adsImplementation.LoadMediatorAds(AdType.Interstitial);
                adsImplementation.LoadMediatorAds(AdType.RewardedVideo);
                callback?.Invoke();
            });
        }

        internal static void Deinitialize()
        {
            adsImplementation.OnAdShowedEvent -= OnAdShowedEvent;
            adsImplementation.OnAdHidedEvent -= OnAdHidedEvent;
            adsImplementation.OnAdShowFailedEvent -= OnAdShowFailedEvent;
            adsImplementation.OnAdAvailabilityChangedEvent -= OnAdAvailabilityChangedEvent;
            adsImplementation.OnShouldGiveRewardEvent -= OnShouldGiveRewardEvent;
            initialData.adsLimiter.Deinitialize();
            adsImplementation.Deinitialize();
            callbacks.Clear();
        }

        /// <summary>
        /// The callback runs when the ad pays its reward. An ad that is not available fails at once.
        /// </summary>
        public static void AttemptShowAd(AdType adType, object handler, [Optional] Action callback, [Optional] string placement)
        {
            if (!IsAdAvailable(adType))
            {
                OnAdFailed?.Invoke(handler, adType);
                return;
            }

            switch (adType)
            {
                case AdType.RewardedVideo: requestedRewardedVideoHandler = handler; break;
                case AdType.Interstitial: requestedInterstitialHandler = handler; break;
                case AdType.Banner: requestedBannerHandler = handler; break;
            }

            callbacks.RemoveAll(item => item.Item1 == handler);
            if (callback != null)
                callbacks.Add((handler, callback));

            // A banner shows beside the game; full-screen ads pause it.
            if (adType != AdType.Banner)
                initialData.SetGamePaused(true, handler);
#if UNITY_EDITOR
            ShowEditorAd(adType, placement);
#else
            adsImplementation.ShowMediatorAds(adType, placement);
#endif
        }

        public static void HideAd(AdType adType)
        {
            adsImplementation.HideMediatorAds(adType);
        }

        private static void OnShouldGiveRewardEvent(string placement)
        {
            var handler = requestedRewardedVideoHandler;
            OnShouldGiveReward?.Invoke(handler, placement);

            var index = callbacks.FindIndex(item => item.Item1 == handler);
            if (index < 0) return;
            var callback = callbacks[index].Item2;
            callbacks.RemoveAt(index);
            callback();
        }

        private static void OnAdAvailabilityChangedEvent(AdType adType)
        {
            OnAdAvailabilityChanged?.Invoke();
        }

        private static void OnAdShowedEvent(AdType adType)
        {
            OnAdShowed?.Invoke(GetRequestedHandler(adType), adType);
        }

        private static void OnAdHidedEvent(AdType adType)
        {
            var handler = GetRequestedHandler(adType);
            // A callback whose ad closed without paying is dropped.
            callbacks.RemoveAll(item => item.Item1 == handler);
            if (adType != AdType.Banner)
                initialData.SetGamePaused(false, handler);
            initialData.adsLimiter.UpdateLastAdWatchTime(adType);
            OnAdHided?.Invoke(handler, adType);
            adsImplementation.LoadMediatorAds(adType);
        }

        private static void OnAdShowFailedEvent(AdType adType)
        {
            var handler = GetRequestedHandler(adType);
            callbacks.RemoveAll(item => item.Item1 == handler);
            if (adType != AdType.Banner)
                initialData.SetGamePaused(false, handler);
            OnAdFailed?.Invoke(handler, adType);
            adsImplementation.LoadMediatorAds(adType);
        }

        private static object GetRequestedHandler(AdType adType)
        {
            switch (adType)
            {
                case AdType.RewardedVideo: return requestedRewardedVideoHandler;
                case AdType.Interstitial: return requestedInterstitialHandler;
                case AdType.Banner: return requestedBannerHandler;
                default: return null;
            }
        }

        /// <summary>
        /// The editor has no ad network: the ad shows, pays a rewarded video's reward and closes at
        /// once.
        /// </summary>
        private static void ShowEditorAd(AdType adType, string placement)
        {
            OnAdShowedEvent(adType);
            if (adType == AdType.RewardedVideo)
                OnShouldGiveRewardEvent(placement);
            OnAdHidedEvent(adType);
        }
    }
}
