// Stand-in for the advert services: UnityEngine.Advertisements (Unity Ads) and GoogleMobileAds.Api
// (AdMob). A load answers a frame later: OnAdLoaded when the phone is online, OnAdFailedToLoad when it
// is offline; showing prints which advert the phone shows and raises opening, then closed; a destroyed
// interstitial neither loads nor shows. Unity Ads is ready while the phone is online and reports a
// finished view.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[phone] advert shown: Unity Ads " + placementId);
            // The result is always Finished here; Unity Ads passes Skipped or Failed when the view
            // is skipped or fails.
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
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

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        /// <summary>
        /// In this stub a banner loads and shows nothing and raises no event, unlike AdMob, which
        /// displays it.
        /// </summary>
        public void LoadAd(AdRequest request) { }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Engine.Later(() =>
        {
            if (destroyed) return;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[phone] advert shown: AdMob interstitial " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Closed follows opening at once here; in AdMob it comes only when the player
            // dismisses the advert.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdCompleted, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Engine.Later(() =>
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
            else
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });
    }
}
