/*
 * Ad kinds and the contract an ad provider implements: initialize with a completion callback, then
 * load, show with a placement name, or hide ads per type, and raise show, hide, failure,
 * availability and reward events.
 */
using System;

namespace Module.MarketingSDK
{
    public enum AdType
    {
        None,
        Interstitial,
        RewardedVideo,
        Banner,
        BattlePassAd,
        TutorialAdInVideoReel,
        LevelComplete,
        LevelFail
    }

    public interface IAdsImplementation
    {
        event Action<AdType> OnAdShowedEvent;

        event Action<AdType> OnAdHidedEvent;

        event Action<AdType> OnAdShowFailedEvent;

        event Action<AdType> OnAdAvailabilityChangedEvent;

        /// <summary>
        /// Unlike the other events, this one carries a string instead of an AdType.
        /// </summary>
        event Action<string> OnShouldGiveRewardEvent;

        bool IsAdAvailable(AdType adType);

        void Initialize(Action callback);

        void Deinitialize();

        void LoadMediatorAds(AdType adType);

        void ShowMediatorAds(AdType adType, string placement);

        void HideMediatorAds(AdType adType);
    }
}
