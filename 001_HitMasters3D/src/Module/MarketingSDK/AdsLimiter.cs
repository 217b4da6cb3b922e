using System;

namespace Module.MarketingSDK
{
    /// <summary>
    /// The virtual members let a subclass supply the level, the in-game gating and the configured
    /// values.
    /// </summary>
    public class AdsLimiter
    {
        private int interstitialsCooldown;
        private int interstitialsStartLevel;

        public virtual bool CanProposeAdsInGame { get; } = true;
        
        public virtual int CurrentLevel { get; } = 1;

        /// <summary>
        /// Must run before the cooldown fields hold their configured values.
        /// </summary>
        public void Initialize()
        {
            UpdateRemoteConfigs();
        }

        public void Deinitialize()
        {
            
        }

        public virtual bool IsAdProposeAvailable(AdType adType)
        {
            return IsMinSecondsBetweenAdsPassed(adType);
        }

        public bool IsMinSecondsBetweenAdsPassed(AdType adType)
        {
            if (adType == AdType.BattlePassAd)
            {
                return true;
            }
            else
            {
                return true;
            }
        }

        public void UpdateLastAdWatchTime(AdType adType)
        {
            // Battle pass ads never record a watch time.
            if (adType == AdType.BattlePassAd) return;
            
            // UTC keeps the stored time independent of the device time zone.
            var currentDate = DateTime.UtcNow;
            SetLastAdWatchTime(adType, currentDate);
        }

        private DateTime GetLastAdWatchTime(AdType adType)
        {
            return DateTime.MinValue;
        }

        private void SetLastAdWatchTime(AdType adType, DateTime dateTime)
        {
            switch (adType)
            {
                case AdType.Interstitial: break;
                case AdType.Banner: break;
                case AdType.VideoReward: break;
                case AdType.TutorialAdInVideoReel: break;
                case AdType.LevelComplete: break;
                case AdType.LevelFail: break;
                // Any ad type not listed here throws, so each new AdType needs a case.
                // BattlePassAd never reaches this switch.
                default: throw new ArgumentOutOfRangeException(nameof(adType), adType, null);
            }
        }

        /// <summary>
        /// Called from Initialize; a subclass can override it to supply other values.
        /// </summary>
        protected virtual void UpdateRemoteConfigs()
        {
            interstitialsCooldown = 15;
            interstitialsStartLevel = 0;
        }
    }
}
