using System;
using Module.MarketingSDK;
using UnityEngine;
using Ads = Module.MarketingSDK.AdsManager;

/// <summary>
/// Private setters, so only code inside this class can assign these.
/// </summary>
public class MapProgressData
{
    public int CurrentLevel { get; private set; }
    public Sprite[] SpriteLocations { get; private set; }
    /// <summary>
    /// Index 0 marks a level not reached yet, index 1 a reached one.
    /// </summary>
    public Sprite[] SpriteMarks { get; private set; }
    public int LocationLevelCount { get; private set; }

    public MapProgressData(int currentLevel, int locationLevelCount, Sprite[] spriteLocations, Sprite[] spriteMarks)
    {
        CurrentLevel = currentLevel;
        LocationLevelCount = locationLevelCount;
        SpriteLocations = spriteLocations;
        SpriteMarks = spriteMarks;
    }
}

public class WeaponProgressData
{
    public event Action<float> OnUpdateProgressSliderValueEvent;

    public Sprite SpriteWeaponImage { get; private set; }
    public float ProgressSliderMinimumValue { get; private set; }

    public WeaponProgressData(Sprite spriteWeaponImage, float progressSliderMinimumValue)
    {
        SpriteWeaponImage = spriteWeaponImage;
        ProgressSliderMinimumValue = progressSliderMinimumValue;
    }

    /// <summary>
    /// The value is a 0 to 1 fraction of the slider.
    /// </summary>
    public void UpdateProgressSliderValue(float value) => OnUpdateProgressSliderValueEvent?.Invoke(value);
}

/// <summary>
/// The scene's door to the ad manager. The ad network component sits on the same object and is
/// handed to Module.MarketingSDK.AdsManager on Awake.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    /// <summary>
    /// Whether the lose screen offers to continue for a rewarded video.
    /// </summary>
    public bool ContinueAfterLoseAd = true;

    public bool IsLoadedRewarded => Ads.IsAdAvailable(AdType.RewardedVideo);

    private void Awake()
    {
        instance = this;
        var data = new Ads.InitialData { SetGamePaused = SetGamePaused, adsLimiter = new AdsLimiter() };
        Ads.SetData(data, GetComponent<IAdsImplementation>());
        Ads.Initialize();
    }

    private void OnDestroy()
    {
        if (instance == this)
            Ads.Deinitialize();
    }

    public void TryShowInterstitial()
    {
        if (Ads.CanProposeAdsInGame() && Ads.IsAdAvailable(AdType.Interstitial))
            Ads.AttemptShowAd(AdType.Interstitial, this);
    }

    /// <summary>
    /// Time stops while a full-screen ad plays; the screens animate on unscaled time.
    /// </summary>
    private static void SetGamePaused(bool paused, object handler)
    {
        Time.timeScale = paused ? 0f : 1f;
    }
}
