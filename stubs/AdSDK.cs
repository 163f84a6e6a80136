// Stand-in for the interstitial ad SDK (AdSDK, Interstitial): no network. A load makes one ad ready;
// a show logs it, uses it up and calls back.
using System;
using UnityEngine;

public static class AdSDK
{
    public static readonly Interstitial interstitialAd = new Interstitial();
}

public class Interstitial
{
    private bool ready_;

    public bool hasInterstitialAdReady()
    {
        return ready_;
    }

    public void loadInterstitialAd(Action onLoaded)
    {
        ready_ = true;
        Debug.Log("[AdSDK] interstitial loaded");
        onLoaded?.Invoke();
    }

    public void showInterstitialAd(Action onShow, Action onClose)
    {
        if (!ready_)
        {
            Debug.Log("[AdSDK] no interstitial ready to show");
            return;
        }
        ready_ = false;
        Debug.Log("[AdSDK] interstitial shown");
        onShow?.Invoke();
        onClose?.Invoke();
    }
}
