/*
 * Stand-in for the Google Mobile Ads SDK: no ad service is reached. Loading completes on a later
 * frame, Show prints one line naming the ad and its unit id, and a rewarded video that is shown
 * was watched to the end, so it raises OnAdRewarded.
 */
using System;
using System.Collections;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        static IMobileAdsClient client;

        public static void Initialize(string appId) => (client ??= new MobileAdsClient()).Initialize(appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static AdSize SmartBanner => new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        string adUnitId;
        AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { }

        public void Show() => Console.WriteLine("Banner " + adUnitId + " shown at " + position);
    }

    public class InterstitialAd
    {
        string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => AdEvents.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));

        public void Show() => Console.WriteLine("Interstitial " + adUnitId + " shown");

        // A destroyed ad raises no more events.
        public void Destroy() => OnAdLoaded = null;
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdRewarded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            AdEvents.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show()
        {
            Console.WriteLine("Rewarded video " + adUnitId + " shown");
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
        }
    }

    // Raises the SDK's events on the game's frames, a frame after they are asked for.
    class AdEvents : MonoBehaviour
    {
        static AdEvents runner;

        public static void Later(Action raise) =>
            (runner ??= new GameObject("AdEvents", typeof(AdEvents)).GetComponent<AdEvents>()).StartCoroutine(Raise(raise));

        static IEnumerator Raise(Action raise)
        {
            yield return null;
            raise();
        }
    }
}

namespace GoogleMobileAds.Common
{
    class MobileAdsClient : IMobileAdsClient
    {
        public void Initialize(string appId) => Console.WriteLine("Mobile Ads initialized for " + appId);
        public void SetApplicationVolume(float volume) { }
        public void SetApplicationMuted(bool muted) { }
        public void SetiOSAppPauseOnBackground(bool pause) { }
    }
}
