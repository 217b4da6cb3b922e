// Stand-in for the ad network (the mediation SDK behind Module.MarketingSDK.IAdsImplementation): no real ads.
// A loaded ad is available until shown; a full-screen ad shows, pays (rewarded video) and closes at once;
// a banner stays shown until hidden.
using System;
using System.Collections.Generic;
using Module.MarketingSDK;
using UnityEngine;

public class AdsStandIn : MonoBehaviour, IAdsImplementation
{
    public event Action<AdType> OnAdShowedEvent;
    public event Action<AdType> OnAdHidedEvent;
    public event Action<AdType> OnAdShowFailedEvent;
    public event Action<AdType> OnAdAvailabilityChangedEvent;
    public event Action<string> OnShouldGiveRewardEvent;

    readonly HashSet<AdType> m_Loaded = new();
    bool m_BannerShown;

    public bool IsAdAvailable(AdType adType) => m_Loaded.Contains(adType);

    public void Initialize(Action callback) => callback?.Invoke();

    public void Deinitialize()
    {
        m_Loaded.Clear();
        m_BannerShown = false;
    }

    public void LoadMediatorAds(AdType adType)
    {
        if (m_Loaded.Add(adType)) OnAdAvailabilityChangedEvent?.Invoke(adType);
    }

    public void ShowMediatorAds(AdType adType, string placement)
    {
        if (!m_Loaded.Remove(adType)) { OnAdShowFailedEvent?.Invoke(adType); return; }
        OnAdAvailabilityChangedEvent?.Invoke(adType);
        OnAdShowedEvent?.Invoke(adType);
        if (adType == AdType.Banner) { m_BannerShown = true; return; }
        if (adType == AdType.RewardedVideo) OnShouldGiveRewardEvent?.Invoke(placement);
        OnAdHidedEvent?.Invoke(adType);
    }

    public void HideMediatorAds(AdType adType)
    {
        if (adType != AdType.Banner || !m_BannerShown) return;
        m_BannerShown = false;
        OnAdHidedEvent?.Invoke(adType);
    }
}
