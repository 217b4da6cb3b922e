/*
 * Tries an interstitial when the app regains focus, but only if focus was lost at least 30 seconds
 * earlier and the countdown, reset to 30 on that loss, has reached zero or below.
 */
using System;
using UnityEngine;

public class AdsLifecycle : MonoBehaviour
{
    private const float inactiviteCooldownForInterstitial = 30;
    private const float inBackgroundDurationForInterstitial = 30;

    private DateTime enterBackgroundDate;
    private float inactiviteTimer;

    private void Awake()
    {
        // Not away yet: a focus gain with no loss before it (as at start) shows nothing.
        enterBackgroundDate = System.DateTime.Now;
    }

    private void Update()
    {
        // Time.deltaTime is scaled, so this countdown stalls whenever Time.timeScale is 0, as it
        // is while a full-screen ad plays.
        inactiviteTimer -= Time.deltaTime;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if ((System.DateTime.Now - enterBackgroundDate).TotalSeconds >= inBackgroundDurationForInterstitial && inactiviteTimer <= 0)
                AdsManager.instance.TryShowInterstitial();
        }
        else
        {
            inactiviteTimer = inactiviteCooldownForInterstitial;
            enterBackgroundDate = System.DateTime.Now;
        }
    }
}
