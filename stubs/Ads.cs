// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements) and Google Mobile Ads
// (GoogleMobileAds.Api). No ad is fetched: a Unity Ads zone is ready once initialized and a shown video
// reports Finished; an interstitial is loaded by LoadAd and unloaded by Show. Each show is printed.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string zoneId) => isInitialized;

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads: video '" + zoneId + "' shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log("Google Mobile Ads: interstitial '" + adUnitId + "' shown");
            loaded = false;
        }
    }
}
