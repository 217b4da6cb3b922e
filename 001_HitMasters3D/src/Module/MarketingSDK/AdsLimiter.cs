/*
 * Decides whether an ad of a given type may be offered. Interstitials need the current level to be
 * at least a start level, and the configured cooldown must have passed since the last recorded
 * interstitial. BattlePassAd is never limited and never recorded. Other types always pass. Last
 * watch times are kept per type in memory and cleared by Deinitialize. Initialize loads the limits
 * through the virtual UpdateRemoteConfigs, which subclasses can override together with
 * CurrentLevel.
 */
using System;
using System.Collections.Generic;

namespace Module.MarketingSDK
{
    public class AdsLimiter
    {
        private int interstitialsCooldown;
        private int interstitialsStartLevel;
        /// <summary>
        /// Times are stored in UTC. A type with no entry reads as DateTime.MinValue, so the first
        /// interstitial always clears the cooldown.
        /// </summary>
        private readonly Dictionary<AdType, DateTime> lastAdWatchTimes = new Dictionary<AdType, DateTime>();

        public virtual bool CanProposeAdsInGame { get; } = true;
        
        public virtual int CurrentLevel { get; } = 1;

        /// <summary>
        /// Until this runs, the cooldown and the start level are both 0, so interstitials are not
        /// limited.
        /// </summary>
        public void Initialize()
        {
            UpdateRemoteConfigs();
        }

        public void Deinitialize()
        {
            lastAdWatchTimes.Clear();
        }

        /// <summary>
        /// With the base values, CurrentLevel 1 is not below start level 0, so only the cooldown
        /// decides.
        /// </summary>
        public virtual bool IsAdProposeAvailable(AdType adType)
        {
            // Interstitials wait for the configured start level.
            if (adType == AdType.Interstitial && CurrentLevel < interstitialsStartLevel) return false;
            return IsMinSecondsBetweenAdsPassed(adType);
        }

        /// <summary>
        /// For example, with a 15 second cooldown and an interstitial recorded 10 seconds ago, 10
        /// &gt;= 15 fails and the ad is refused. At 15 seconds it is allowed again.
        /// </summary>
        public bool IsMinSecondsBetweenAdsPassed(AdType adType)
        {
            if (adType == AdType.BattlePassAd)
            {
                return true;
            }
            else
            {
                // Only interstitials wait for the cooldown since the last interstitial.
                return adType != AdType.Interstitial ||
                       (DateTime.UtcNow - GetLastAdWatchTime(AdType.Interstitial)).TotalSeconds >= interstitialsCooldown;
            }
        }

        public void UpdateLastAdWatchTime(AdType adType)
        {
            // BattlePassAd returns here, before SetLastAdWatchTime, whose switch would throw for
            // it.
            if (adType == AdType.BattlePassAd) return;
            
            var currentDate = DateTime.UtcNow;
            SetLastAdWatchTime(adType, currentDate);
        }

        private DateTime GetLastAdWatchTime(AdType adType)
        {
            return lastAdWatchTimes.TryGetValue(adType, out var dateTime) ? dateTime : DateTime.MinValue;
        }

        /// <summary>
        /// Only the listed types are stored. Any other AdType value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetLastAdWatchTime(AdType adType, DateTime dateTime)
        {
            switch (adType)
            {
                case AdType.Interstitial: break;
                case AdType.Banner: break;
                case AdType.RewardedVideo: break;
                case AdType.TutorialAdInVideoReel: break;
                case AdType.LevelComplete: break;
                case AdType.LevelFail: break;
                default: throw new ArgumentOutOfRangeException(nameof(adType), adType, null);
            }

            lastAdWatchTimes[adType] = dateTime;
        }

        /// <summary>
        /// Base limits are a 15 second gap between interstitials and start level 0. Overrides
        /// replace both values.
        /// </summary>
        protected virtual void UpdateRemoteConfigs()
        {
            interstitialsCooldown = 15;
            interstitialsStartLevel = 0;
        }
    }
}
