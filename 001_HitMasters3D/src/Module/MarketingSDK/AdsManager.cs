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
            return false;
        }
        
        public static bool IsAdAvailable(AdType adType)
        {
            return false;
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
        }
        
        internal static void Initialize([Optional] Action callback) {}
        internal static void Deinitialize() {}

        public static void AttemptShowAd(AdType adType, object handler, [Optional] Action callback, [Optional] string placement) {}
        public static void HideAd(AdType adType) {}

        private static void OnShouldGiveRewardEvent(string placement) {}
        private static void OnAdAvailabilityChangedEvent(AdType adType) {}
        private static void OnAdShowedEvent(AdType adType) {}
        private static void OnAdHidedEvent(AdType adType) {}
        private static void OnAdShowFailedEvent(AdType adType) {}

        private static object GetRequestedHandler(AdType adType) { return default; }
        private static void ShowEditorAd(AdType adType, string placement) {}
    }
}
