using System;
using Module.MarketingSDK;
using Ads = Module.MarketingSDK.AdsManager;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The shop's rewarded videos, shown by the ad manager.
    /// </summary>
    public class MaxSdkService
    {
        private Action _onClosed;

        /// <summary>
        /// onRewarded runs when the video pays; onClosed when it closes or fails to show.
        /// </summary>
        public void CallRewardedVideo(Action onRewarded, Action onClosed = null)
        {
            _onClosed = onClosed;
            Ads.OnAdHided += OnAdClosed;
            Ads.OnAdFailed += OnAdClosed;
            Ads.AttemptShowAd(AdType.RewardedVideo, this, onRewarded);
        }

        private void OnAdClosed(object handler, AdType adType)
        {
            if (handler != this)
                return;

            Ads.OnAdHided -= OnAdClosed;
            Ads.OnAdFailed -= OnAdClosed;
            var onClosed = _onClosed;
            _onClosed = null;
            onClosed?.Invoke();
        }
    }
}
