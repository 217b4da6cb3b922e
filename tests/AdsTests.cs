using System;
using System.Collections.Generic;
using System.Reflection;
using Module.MarketingSDK;
using UnityEngine;
using Xunit;
using Ads = Module.MarketingSDK.AdsManager;

namespace Tests
{
    public class AdsTests : GameTest
    {
        /// <summary>
        /// Each entry holds the handler, the ad type and Time.timeScale as read when the event
        /// fired.
        /// </summary>
        readonly List<(object handler, AdType type, float timeScale)> m_Showed = new List<(object, AdType, float)>();
        readonly List<(object handler, AdType type)> m_Failed = new List<(object, AdType)>();

        // The boot scene's ad object: the network first, so the global AdsManager's Awake finds it.
        static GameObject BuildAds()
        {
            var go = new GameObject("AdsManager");
            go.AddComponent<AdsStandIn>();
            go.AddComponent<global::AdsManager>();
            go.AddComponent<AdsLifecycle>();
            Host.Frame();
            return go;
        }

        /// <summary>
        /// The events are static, so the handlers are removed in finally. Without that, a test that
        /// throws would leave recorders that also log the next test's ads.
        /// </summary>
        void Record(Action test)
        {
            Action<object, AdType> showed = (h, t) => m_Showed.Add((h, t, Time.timeScale));
            Action<object, AdType> failed = (h, t) => m_Failed.Add((h, t));
            Ads.OnAdShowed += showed;
            Ads.OnAdFailed += failed;
            try { test(); }
            finally { Ads.OnAdShowed -= showed; Ads.OnAdFailed -= failed; }
        }

        /// <summary>
        /// Simulates the app going to the background: focus is lost, and framesAway frames of one
        /// second each run while it is away, which is the only time the cooldown sees.
        /// </summary>
        static void Background(GameObject ads, double secondsAway, int framesAway)
        {
            Host.SetFocus(false);
            var lifecycle = ads.GetComponent<AdsLifecycle>();
            // Moving the saved background date back by secondsAway makes the absence look that
            // long on the real clock without waiting.
            Host.Set(lifecycle, "enterBackgroundDate", Host.Get<DateTime>(lifecycle, "enterBackgroundDate").AddSeconds(-secondsAway));
            Host.Frames(framesAway, 1f);
            Host.SetFocus(true);
        }

        [Fact]
        public void InterstitialAfterBackgroundNeedsThirtySecondsAwayAndTheCooldown() => Record(() =>
        {
            var ads = BuildAds();

            Host.SetFocus(true);      // the start's focus report: the player was never away
            Background(ads, 0, 31);   // the cooldown ran out, but the player was away a moment
            Background(ads, 31, 10);  // away long enough, but only 10 s of the cooldown ran
            Assert.Empty(m_Showed);

            // Away 31 s and 31 one-second frames of cooldown: both conditions hold, so exactly one
            // interstitial shows.
            Background(ads, 31, 31);
            var shown = Assert.Single(m_Showed);
            // The interstitial's handler is the manager instance, with timeScale 0 while it shows,
            // and it is unpaused to 1 after.
            Assert.Equal((global::AdsManager.instance, AdType.Interstitial, 0f), shown);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Errors);
        });

        [Fact]
        public void RewardedVideoPaysItsRequesterAndUnpauses() => Record(() =>
        {
            BuildAds();
            var requester = new object();
            var rewards = new List<(object, string)>();
            Action<object, string> reward = (h, p) => rewards.Add((h, p));
            Ads.OnShouldGiveReward += reward;
            int paid = 0;
            float timeScaleWhenPaid = -1;
            try
            {
                // The frame run in BuildAds is enough for a rewarded video to be loaded.
                Assert.True(global::AdsManager.instance.IsLoadedRewarded);
                // The callback stores timeScale at payout. The asserts need 0, so the reward is
                // paid while still paused, before the unpause.
                Ads.AttemptShowAd(AdType.RewardedVideo, requester, () => { paid++; timeScaleWhenPaid = Time.timeScale; }, "continue");

                Assert.Equal((requester, AdType.RewardedVideo, 0f), Assert.Single(m_Showed));
                Assert.Equal((requester, "continue"), Assert.Single(rewards));
                Assert.Equal(1, paid);
                Assert.Equal(0f, timeScaleWhenPaid);
                Assert.Equal(1f, Time.timeScale);
                Assert.True(global::AdsManager.instance.IsLoadedRewarded); // the next one is loaded

                // Another requester's video pays only that requester: the first callback was spent.
                var other = new object();
                Ads.AttemptShowAd(AdType.RewardedVideo, other);
                Assert.Equal(1, paid);
                // The reward event still fires for the new requester, even though the earlier
                // callback is not called again.
                Assert.Equal(other, rewards[1].Item1);
            }
            finally { Ads.OnShouldGiveReward -= reward; }
            Assert.Empty(Errors);
        });

        [Fact]
        public void ShowFailsWhenNothingIsLoaded() => Record(() =>
        {
            var ads = BuildAds();
            ads.GetComponent<AdsStandIn>().Deinitialize(); // the network has no fill
            var requester = new object();
            bool paid = false;

            Assert.False(global::AdsManager.instance.IsLoadedRewarded);
            Ads.AttemptShowAd(AdType.RewardedVideo, requester, () => paid = true);

            Assert.Equal((requester, AdType.RewardedVideo), Assert.Single(m_Failed));
            Assert.Empty(m_Showed);
            Assert.False(paid);
            Assert.Equal(1f, Time.timeScale);

            // A video loaded later does not pay the failed request.
            ads.GetComponent<AdsStandIn>().LoadMediatorAds(AdType.RewardedVideo);
            // paid stays false: the failed request's callback is dropped, not kept for the next
            // video that loads.
            Ads.AttemptShowAd(AdType.RewardedVideo, new object());
            Assert.False(paid);
            Assert.Empty(Errors);
        });

        [Fact]
        public void InterstitialsWaitTheLimitersCooldownSinceTheLastOne() => Record(() =>
        {
            BuildAds();
            var manager = global::AdsManager.instance;

            manager.TryShowInterstitial();
            manager.TryShowInterstitial(); // loaded again, but within the cooldown
            Assert.Single(m_Showed);
            // While the cooldown runs, an interstitial reports as unavailable even though one is
            // loaded.
            Assert.False(Ads.IsAdAvailable(AdType.Interstitial));
            Assert.True(manager.IsLoadedRewarded); // other types do not wait

            // Private fields are read by reflection: the static initialData on the Ads type, its
            // adsLimiter, then lastAdWatchTimes keyed by ad type.
            var data = typeof(Ads).GetField("initialData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var limiter = Host.Get<AdsLimiter>(data, "adsLimiter");
            var times = Host.Get<Dictionary<AdType, DateTime>>(limiter, "lastAdWatchTimes");
            // 14 s since the last interstitial still blocks, while 15 s lets the next one through,
            // so the cooldown lies between the two.
            times[AdType.Interstitial] = DateTime.UtcNow.AddSeconds(-14);
            manager.TryShowInterstitial();
            Assert.Single(m_Showed);

            times[AdType.Interstitial] = DateTime.UtcNow.AddSeconds(-15);
            manager.TryShowInterstitial();
            Assert.Equal(2, m_Showed.Count);
            Assert.Empty(Errors);
        });
    }
}
