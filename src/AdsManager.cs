/*
 * Keeps one ad manager alive across scene loads: it loads AdMob interstitial and rewarded-video
 * ads, shows them on request, and reports each ad's lifecycle events to AnalyticsManager. At
 * start, InitializeAds creates and loads every AdMob slot, then attaches the handlers that log
 * placement-numbered events. Each Show method plays its ad only if one is ready and then, for the
 * AdMob slots, replaces the object so a fresh ad starts loading. Some public Show methods go to
 * Unity Ads placements instead. Both reward paths, AdMob's OnAdRewarded and Unity Ads' Finished
 * result, end in GameManager.instance.OnWatchAdComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{
    BannerView bannerView;
    /// <summary>
    /// Each InterstitialAd field holds the current object for one slot. The Request methods replace
    /// that object, so handlers attached to an earlier object do not carry over to its replacement.
    /// </summary>
    InterstitialAd interstitial;
    InterstitialAd interstitialText;
    InterstitialAd interstitialVideo;
    InterstitialAd interstitialVideoText_One;
    InterstitialAd interstitialVideoText_Two;
    RewardBasedVideoAd rewardBasedVideo;

    public static AdsManager instance;
    /// <summary>
    /// The first instance becomes the shared one and survives scene loads. Any later copy, such as
    /// the one in a reloaded scene, destroys its own GameObject, so only one manager owns the ad
    /// objects and their handlers.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void Start()
    {
        StartCoroutine(InitializeAds());
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Runs once from Start. All its work happens before the single yield at the end.
    /// </summary>
    IEnumerator InitializeAds()
    {
        string appId = "YOUR_ADMOB_APP_ID";

        // The Request calls come first because they create the objects whose events are wired
        // below; subscribing to a field that is still null would throw.
        RequestInterstitial();
        RequestInterstitialText();
        RequestInterstitialVideo();
        RequestInterstitialTextVideo_One_436();
        RequestInterstitialTextVideo_Two_382();

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Each slot's handlers forward events to AnalyticsManager under a placement number: the
        // text slot as 4, video as 2, video-text one as 1, video-text two as 3, and the rewarded
        // video as 5.
        interstitialText.OnAdClosed += InterstitialTextAdClosed;
        interstitialText.OnAdOpening += InterstitialAdTextOpened;
        interstitialText.OnAdFailedToLoad += InterstitialTextAdFaiedToLoad;
        interstitialText.OnAdLoaded += InterstitialTextAdLoaded;
        interstitialText.OnAdLeavingApplication += InterstitialTextAdLeaveApplication;

        interstitialVideo.OnAdClosed += InterstitialVideoAdClosed;
        interstitialVideo.OnAdOpening += InterstitialAdVideoOpened;
        interstitialVideo.OnAdFailedToLoad += InterstitialVideoAdFaiedToLoad;
        interstitialVideo.OnAdLoaded += InterstitialVideoAdLoaded;
        interstitialVideo.OnAdLeavingApplication += InterstitialVideoAdLeaveApplication;

        interstitialVideoText_One.OnAdClosed += InterstitialVideoText_1_436_AdClosed;
        interstitialVideoText_One.OnAdOpening += InterstitialAdVideoText_1_436_Opened;
        interstitialVideoText_One.OnAdFailedToLoad += InterstitialVideoText_1_436_AdFaiedToLoad;
        interstitialVideoText_One.OnAdLoaded += InterstitialVideoText_1_436_AdLoaded;
        interstitialVideoText_One.OnAdLeavingApplication += InterstitialVideoText_1_436_AdLeaveApplication;

        interstitialVideoText_Two.OnAdClosed += InterstitialVideoText_2_382_AdClosed;
        interstitialVideoText_Two.OnAdOpening += InterstitialAdVideoText_2_382_Opened;
        interstitialVideoText_Two.OnAdFailedToLoad += InterstitialVideoText_2_382_AdFaiedToLoad;
        interstitialVideoText_Two.OnAdLoaded += InterstitialVideoText_2_382_AdLoaded;
        interstitialVideoText_Two.OnAdLeavingApplication += InterstitialVideoText_2_382_AdLeaveApplication;

        rewardBasedVideo.OnAdRewarded += RewardBasedVideoRewarded;
        rewardBasedVideo.OnAdStarted += RewardBasedVideoStarted;
        rewardBasedVideo.OnAdOpening += RewardBasedVideoOpening;
        rewardBasedVideo.OnAdClosed += RewardBasedVideoClosed;
        rewardBasedVideo.OnAdCompleted += RewardBasedVideoCompelted;
        rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdLeavingApplication += RewardBasedVideoLeavApplication;
        rewardBasedVideo.OnAdLoaded += RewardBasedVideoLoaded;
        
        // The rewarded load is requested only after all its handlers are attached, so its loaded
        // or failed outcome reaches the logging handlers.
        RequestRewardBasedVideo();

        yield return 0;
    }

    /// <summary>
    /// These rewarded-video handlers only log events. The reward itself is granted in
    /// RewardBasedVideoRewarded.
    /// </summary>
    private void RewardBasedVideoLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Loaded");
    }
    private void RewardBasedVideoLeavApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Leave_Application");
    }
    private void RewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Falied_To_Load");
    }
    private void RewardBasedVideoCompelted(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Completed");
    }
    private void RewardBasedVideoClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Closed");
    }
    private void RewardBasedVideoOpening(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Opening");
    }
    private void RewardBasedVideoStarted(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Started");
    }


    private void InterstitialVideoText_2_382_AdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Leave_Apllication");
    }
    private void InterstitialVideoText_2_382_AdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Loaded");
    }
    private void InterstitialVideoText_2_382_AdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
		AnalyticsManager.LogEvent("Placement_3_Failed_To_Load");
    }
    private void InterstitialAdVideoText_2_382_Opened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Opened");
        Debug.LogError("ads opened");
    }
    /// <summary>
    /// Closing the placement 3 ad reloads the current scene by build index. This manager survives
    /// the reload through DontDestroyOnLoad, and the new scene's copy removes itself in Awake.
    /// </summary>
    private void InterstitialVideoText_2_382_AdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Closed");
        Debug.LogError("Closing ads and loading scene");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void InterstitialVideoText_1_436_AdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Leave_Application");
    }
    private void InterstitialVideoText_1_436_AdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Loaded");
    }
    private void InterstitialVideoText_1_436_AdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Failed_To_Load");
    }
    private void InterstitialAdVideoText_1_436_Opened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Opened");
    }
    private void InterstitialVideoText_1_436_AdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Closed");
    }


    private void InterstitialVideoAdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Leave_Application");
    }
    private void InterstitialVideoAdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Loaded");
    }
    private void InterstitialVideoAdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Failed_To_Load");
    }
    private void InterstitialAdVideoOpened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Opened");
    }
    private void InterstitialVideoAdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Closed");
    }

    private void InterstitialTextAdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Leave_application");
    }
    private void InterstitialTextAdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Loaded");
    }
    private void InterstitialTextAdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Failed_To_Load");
    }
    private void InterstitialAdTextOpened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Opened");
    }
    private void InterstitialTextAdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Closed");
    }

    /// <summary>
    /// Routes to the Unity Ads rewarded placement, not to the AdMob rewardBasedVideo object.
    /// </summary>
    public void ShowRewardVideo()
    {
        ShowRewardAd_UnityAds();
    }

    /// <summary>
    /// Always requests a replacement, whether or not an ad was shown. The plain interstitial never
    /// gets event handlers, so none of its events are logged.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Debug.Log("Interstitial Ads Not Available");
        }

        RequestInterstitial();
    }

    public void ShowInterstitialText()
    {
        if(interstitialText.IsLoaded())
        {
            interstitialText.Show();
        }
        else
        {
            Debug.Log("Interstitial Text Ads Not Available");
        }

        // The new object from RequestInterstitialText starts with no subscribers, so the placement
        // 4 handlers are attached again here.
        RequestInterstitialText();
        interstitialText.OnAdClosed += InterstitialTextAdClosed;
        interstitialText.OnAdOpening += InterstitialAdTextOpened;
        interstitialText.OnAdFailedToLoad += InterstitialTextAdFaiedToLoad;
        interstitialText.OnAdLoaded += InterstitialTextAdLoaded;
        interstitialText.OnAdLeavingApplication += InterstitialTextAdLeaveApplication;
    }

    /// <summary>
    /// Plays the Unity Ads "video" placement; the AdMob interstitialVideo object is not used here.
    /// </summary>
    public void ShowInterstitialVideo()
    {
        ShowVideoAd_ExitStore_UnityAds();
    }

    public void ShowInterstitialVideoText_One_436()
    {
        if(interstitialVideoText_One.IsLoaded())
        {
            interstitialVideoText_One.Show();
        }
        else
        {
            Debug.Log("Interstitial Video + Text Ads (1) Not Available");
        }

        // Requests a fresh object after each attempt so that the next call has an advert loading,
        // and wires its events as InitializeAds does.
        RequestInterstitialTextVideo_One_436();
        interstitialVideoText_One.OnAdClosed += InterstitialVideoText_1_436_AdClosed;
        interstitialVideoText_One.OnAdOpening += InterstitialAdVideoText_1_436_Opened;
        interstitialVideoText_One.OnAdFailedToLoad += InterstitialVideoText_1_436_AdFaiedToLoad;
        interstitialVideoText_One.OnAdLoaded += InterstitialVideoText_1_436_AdLoaded;
        interstitialVideoText_One.OnAdLeavingApplication += InterstitialVideoText_1_436_AdLeaveApplication;
    }

    public void ShowInterstitialVideoText_Two_382()
    {
    }

    private void LoadSceneFromAd_382()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void RequestBanner()
    {
        string id = "YOUR_ADMOB_BANNER_UNIT_ID";
        bannerView = new BannerView(id, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// The null-conditional Destroy releases the previous ad object before the field is
    /// overwritten. On the first call the field is null, so that step is skipped.
    /// </summary>
    private void RequestInterstitial()
    {
        string id = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        interstitial?.Destroy();
        interstitial = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void RequestInterstitialText()
    {
        string id = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        interstitialText?.Destroy();
        interstitialText = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialText.LoadAd(request);
    }

    private void RequestInterstitialVideo()
    {
        string id = "YOUR_ADMOB_INTERSTITIAL_VIDEO_UNIT_ID";
        interstitialVideo = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialVideo.LoadAd(request);
    }

    private void RequestInterstitialTextVideo_One_436()
    {
        string id = "YOUR_ADMOB_INTERSTITIAL_VIDEO_TEXT_ONE_UNIT_ID";
        interstitialVideoText_One?.Destroy();
        interstitialVideoText_One = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialVideoText_One.LoadAd(request);
    }

    private void RequestInterstitialTextVideo_Two_382()
    {
        string id = "YOUR_ADMOB_INTERSTITIAL_VIDEO_TEXT_TWO_UNIT_ID";
        interstitialVideoText_Two = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialVideoText_Two.LoadAd(request);
    }

    /// <summary>
    /// Public, and it reuses the single shared rewarded object; each call starts a new load on that
    /// same object.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        string id = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, id);
        Debug.Log("requesting to show reward ads");
    }

    /// <summary>
    /// AdMob reward path. It needs GameManager.instance to exist when the reward event fires.
    /// </summary>
    public void RewardBasedVideoRewarded(object sender, Reward args)
    {
        GameManager.instance.OnWatchAdComplete();
        AnalyticsManager.LogEvent("Placement_5_Rewarded");
    }

    /// <summary>
    /// When the placement is not ready, the method logs a message and returns, so nothing is shown
    /// and no callback runs.
    /// </summary>
    public void ShowVideoAd_ExitStore_UnityAds()
    {
        string myPlacementId = "video";

        if (!Advertisement.IsReady(myPlacementId))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", myPlacementId));
            return;
        }

        Advertisement.Show(myPlacementId);
    }

    public void ShowVideoAd_EndRun_UnityAds()
    {
        string myPlacementId = "resultscreen";

        if (!Advertisement.IsReady(myPlacementId))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", myPlacementId));
            return;
        }

        Advertisement.Show(myPlacementId);
    }

    /// <summary>
    /// Only this Unity Ads placement attaches a result callback, so it is the only Unity Ads path
    /// that can grant a reward.
    /// </summary>
    public void ShowRewardAd_UnityAds()
    {
        string myPlacementId = "rewardedVideo";

        if(!Advertisement.IsReady(myPlacementId))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", myPlacementId));
            return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(myPlacementId, options);
    }

    /// <summary>
    /// Only ShowResult.Finished grants the reward. Skipped and Failed results just log a message,
    /// so a video closed early gives nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameManager.instance.OnWatchAdComplete();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
