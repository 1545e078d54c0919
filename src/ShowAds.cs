/*
 * Single persistent ad manager for banners, interstitials and rewarded videos. It uses the Google
 * Mobile Ads SDK with mediation partners, uses IronSource as a second source, and signals app
 * activation to the Facebook SDK. Awake settles the one instance and reads the remove-ads flag;
 * Start initialises both ad networks and sends the first requests, so showing depends on Start
 * having run. Callers ask for a rewarded video through one of two ShowAd overloads, which store
 * their callbacks in shared fields. SDK callbacks put their work on ExecuteOnMainThread, which
 * Update drains each frame, and lastAdTime acts as a cooldown shared by rewards and interstitials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;
using System;
using Facebook.Unity;
using UnityEngine.UI;
using GoogleMobileAds.Api.Mediation;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GoogleMobileAds.Api.Mediation.Vungle;
using GoogleMobileAds.Api.Mediation.AdColony;
using GoogleMobileAds.Api.Mediation.AppLovin;
using GoogleMobileAds.Common;

public class ShowAds : MonoBehaviour
{
    private static ShowAds mInstance = null;
    public static ShowAds Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Before any Awake has run, the scene is searched instead, and the result is null
                // when no ShowAds exists.
                mInstance = FindObjectOfType<ShowAds>();
            }
            return mInstance;
        }
    }

    private BannerView bannerView;
    /// <summary>
    /// Records that the game asked for the banner to be hidden, so a banner that finishes loading
    /// later stays hidden.
    /// </summary>
    private bool bannerHidden;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// When true, banner and interstitial requests and shows return early; rewarded videos ignore
    /// it.
    /// </summary>
    public bool isremoveads = false;
    /// <summary>
    /// Time.time of the last interstitial attempt or rewarded reward, read by ShowInterstitial's
    /// cooldown.
    /// </summary>
    private float lastAdTime = 0;

    public void setLastAdTime(float time)
    {
        this.lastAdTime = time;
    }

    void Awake()
    {
        // The object survives scene loads, so reloading a scene that holds another copy destroys
        // that copy and keeps a single ad manager. An Instance read before this Awake may already
        // hold this object.
        if (mInstance && mInstance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            mInstance = this;
            // Read once here; a later change to the stored flag only takes effect if this field is
            // set again.
            isremoveads = PlayerPrefs.GetInt("RemoveAds", 0) == 1 ? true : false;
            DontDestroyOnLoad(this.gameObject);
            // Starting the cooldown at load keeps interstitials from showing for the first timerad
            // seconds.
            lastAdTime = Time.time;
            // Initialize the Facebook SDK
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete, OnHideUnity, null);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }
    }
    private void OnApplicationPause(bool isPaused)
    {
        // Pause state is passed to IronSource. On resume, an interstitial is attempted unless
        // RemoveAdsPref reports ads removed, and ShowInterstitial's own flag and cooldown still
        // apply.
        IronSource.Agent.onApplicationPause(isPaused);
        if (!isPaused)
        {
            if (!RemoveAdsPref.IsAdRemoved())
                ShowInterstitial();
        }
    }

    private void OnInitComplete()
    {

    }
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }

    public void SetAdmobGoogle() {
        {
            // Consent is set and AppLovin is initialised before MobileAds.Initialize runs below.
            AppLovin.SetHasUserConsent(true);
            AppLovin.Initialize();
            Vungle.UpdateConsentStatus(VungleConsent.ACCEPTED, "1.0.0");
            UnityAds.SetGDPRConsentMetaData(true);
        }
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);
        // These requests create interstitial and rewardBasedVideo, which ShowInterstitial and
        // ShowAd use without checking for null.
        RequestInterstitialAdmob();
        RequestRewardVideoAdsAdmob();
        RequestBanner();
    }
    public void setupIronSource() {
        // Only rewarded-video events are subscribed here, so IronSource interstitials show without
        // any callback into this class.
        IronSource.Agent.setConsent(true);
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        string advertisingId = IronSource.Agent.getAdvertiserId();
        Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + advertisingId);

        Debug.Log("unity-script: IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();

        Debug.Log("unity-script: unity version" + IronSource.unityVersion());
        Debug.Log("unity-script: IronSource.Agent.init");
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO,IronSourceAdUnits.INTERSTITIAL);

        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        // Preloads an IronSource interstitial for ShowInterstitial's fallback path.
        this.RequestInterstitialIronSource();
    }

    // Start is called before the first frame update
    void Start()
    {
        SetAdmobGoogle();
        setupIronSource();
    }

    /// <summary>
    /// Filled by SDK callbacks and ShowAd and drained in Update, so queued callbacks run on the
    /// next frame.
    /// </summary>
    public Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    // Update is called once per frame
    void Update()
    {
        // The lock stays held while actions run, so actions queued during the drain run in the
        // same frame and other threads wait until it ends.
        lock (ExecuteOnMainThread)
        {
            while (ExecuteOnMainThread.Count > 0)
            {
                ExecuteOnMainThread.Dequeue().Invoke();
            }
        }
    }
    void RequestBanner()
    {
        // With ads removed no banner object is ever created.
        if (isremoveads)
        {
            return;
        }
        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(GlobalVariable.banneradmob, AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleFailedToLoad;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    public void RequestInterstitialIronSource()
    {
        if (isremoveads)
        {
            return;
        }
        IronSource.Agent.loadInterstitial();
    }
    public void RequestInterstitialAdmob()
    {
        if (isremoveads)
        {
            return;
        }
        var vungleExtras = new VungleInterstitialMediationExtras();
        vungleExtras.SetAllPlacements(new string[] { "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT" });

        var colonyExtras = new AdColonyMediationExtras();
        colonyExtras.SetGDPRRequired(true);
        colonyExtras.SetGDPRConsentString("1");
        AdRequest request = new AdRequest.Builder()
            .AddMediationExtras(vungleExtras)
            .AddMediationExtras(colonyExtras)
            .Build();
        // Each call builds a new InterstitialAd with its own handlers and replaces the one held in
        // interstitial.
        interstitial = new InterstitialAd(GlobalVariable.interadmob);

        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void RequestRewardVideoAdsAdmob()
    {
        // The rewarded-video object is a single SDK instance, so the flag makes sure its handlers
        // are attached only once across reloads.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedEventHandlersSet = true;
            this.rewardBasedVideo.OnAdClosed += this.HandleAdCloseVideoRewarded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleAdFailedToLoadVideoRewarded;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleAdLeavingApplicationVideoRewarded;
            this.rewardBasedVideo.OnAdLoaded += this.HandleAdLoadedVideoRewarded;
            this.rewardBasedVideo.OnAdOpening += this.HandleAdOpeningVideoRewarded;
            this.rewardBasedVideo.OnAdStarted += this.HandleAdStartedVideoRewarded;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        }
        var vungleExtras = new VungleRewardedVideoMediationExtras();
        vungleExtras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });
        AdRequest request = new AdRequest.Builder()
            .AddMediationExtras(vungleExtras)
            .Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
    }

    

    public void hideBanner()
    {
        if (isremoveads)
        {
            return;
        }
        // The flag is set even when no banner exists yet, so a banner that loads later stays
        // hidden.
        bannerHidden = true;
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void showBanner()
    {
        if (isremoveads)
        {
            return;
        }
        // Clearing the flag lets HandleAdLoaded show a banner that loads later.
        bannerHidden = false;
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    #region RewardVideoAdmobListener
    private void HandleAdFailedToLoadVideoRewarded(object sender, AdFailedToLoadEventArgs e)
    {
        // Only onFailedEvent is invoked, directly rather than through the queue; onFinish is not
        // called here.
        if (onFailedEvent != null)
        {
            onFailedEvent.Invoke();
        }
    }

    private void HandleAdOpeningVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdOpeningVideoRewarded");
    }

    private void HandleAdStartedVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdStartedVideoRewarded");
    }
    private void HandleAdLoadedVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdLoadedVideoRewarded");
    }

    private void HandleAdLeavingApplicationVideoRewarded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleAdLeavingApplicationVideoRewarded");
    }

    private void HandleAdCloseVideoRewarded(object sender, System.EventArgs e)
    {
        // The next rewarded video is requested as soon as one closes, so a later ShowAd call can
        // find it loaded.
        var vungleExtras = new VungleRewardedVideoMediationExtras();
        vungleExtras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });
        var colonyExtras = new AdColonyMediationExtras();
        colonyExtras.SetGDPRRequired(true);
        colonyExtras.SetGDPRConsentString("1");
        AdRequest request = new AdRequest.Builder()
            .AddMediationExtras(vungleExtras)
            .AddMediationExtras(colonyExtras)
            .Build();
        rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
        Debug.Log("HandleAdCloseVideoRewarded");
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");
        // Runs on the main thread through the queue, where Time.time can be read. The Action
        // callback wins over the UnityEvent, and each ShowAd overload clears the other kind, so
        // only the latest caller's callback fires.
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() =>
        {
            lastAdTime = Time.time;
            if (onFinish != null)
            {
                onFinish(true);
            }
            else if (onSuccessEvent != null)
            {
                onSuccessEvent.Invoke();
            }
        });
    }
    #endregion

    #region IronsourceSDK
    void RewardedVideoAdOpenedEvent()
    {
        try
        {
            // Reports an IronSource rewarded video opening under one event name per network, all
            // with the same parameters; any exception from tracking is caught and ignored.
            var conversionParameters = new Dictionary<string, string>();
            conversionParameters.Add("af_content_id", "1");
            conversionParameters.Add("af_content_type", "category_rewardedvideo");
            conversionParameters.Add("af_currency", "USD");
            conversionParameters.Add("af_quantity", "1");
            AppsFlyer.trackRichEvent("ad_watched_monetized_admob", conversionParameters);
            AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", conversionParameters);
            AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", conversionParameters);
            AppsFlyer.trackRichEvent("ad_watched_monetized_fan", conversionParameters);
            AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", conversionParameters);
        }
        catch (System.Exception e)
        {

        }
    }

    /************* RewardedVideo API *************/
    void RewardedVideoAdClosedEvent()
    {
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        bool rewardedVideoAvailability = available;
    }

    void RewardedVideoAdStartedEvent()
    {
    }

    void RewardedVideoAdEndedEvent()
    {
    }

    /// <summary>
    /// Same result path as the AdMob reward handler: the cooldown reset and the callback are
    /// queued for the main thread.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() =>
        {
            lastAdTime = Time.time;
            if (onFinish != null)
            {
                onFinish(true);
            }
            else if (onSuccessEvent != null)
            {
                onSuccessEvent.Invoke();
            }
        });
    }

    /// <summary>
    /// A failed show is reported like a reward: onFinish(false) to an Action caller, else the
    /// UnityEvent caller's onFailedEvent.
    /// </summary>
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() =>
        {
            if (onFinish != null)
            {
                onFinish(false);
            }
            else if (onFailedEvent != null)
            {
                onFailedEvent.Invoke();
            }
        });
    }
    #endregion
    /// <summary>
    /// Callbacks from the latest ShowAd call, read by the reward and failure handlers when their
    /// queued action runs.
    /// </summary>
    Action<bool> onFinish;
    UnityEvent onSuccessEvent;
    UnityEvent onFailedEvent;

    private bool rewardBasedEventHandlersSet;

    /// <summary>
    /// Shows the AdMob rewarded video if it is loaded; otherwise it requests a new one and hands
    /// this show over to IronSource.
    /// </summary>
    public void ShowAd(Action onStart, Action<bool> onFinish)
    {
        this.onFinish = onFinish;
        onSuccessEvent = null;
        onFailedEvent = null;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            try
            {
                // onStart is queued instead of called, so it runs on the main thread in the next
                // Update.
                lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() =>
                {
                    onStart();
                });
                // AdMob shows are tracked here; IronSource shows are tracked in
                // RewardedVideoAdOpenedEvent.
                var conversionParameters = new Dictionary<string, string>();
                conversionParameters.Add("af_content_id", "1");
                conversionParameters.Add("af_content_type", "category_rewardedvideo");
                conversionParameters.Add("af_currency", "USD");
                conversionParameters.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("ad_watched_monetized_admob", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_fan", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", conversionParameters);
            }
            catch (System.Exception e)
            {

            }
        }
        else
        {
            var vungleExtras = new VungleRewardedVideoMediationExtras();
            vungleExtras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });
            var colonyExtras = new AdColonyMediationExtras();
            colonyExtras.SetGDPRRequired(true);
            colonyExtras.SetGDPRConsentString("1");
            AdRequest request = new AdRequest.Builder()
                .AddMediationExtras(vungleExtras)
                .AddMediationExtras(colonyExtras)
                .Build();
            // A fresh AdMob load is requested for later calls while IronSource handles this one.
            rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
            // onStart runs only when IronSource reports a video available, but showRewardedVideo
            // is called in either case.
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                lock (ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() =>
                {
                    onStart();
                });
            }
            IronSource.Agent.showRewardedVideo();
        }
    }

    /// <summary>
    /// Same flow as the Action overload without an onStart step, with results reported through the
    /// two UnityEvents.
    /// </summary>
    public void ShowAd(UnityEvent onSuccessEvent, UnityEvent onFailedEvent)
    {
        this.onFinish = null;
        this.onSuccessEvent = onSuccessEvent;
        this.onFailedEvent = onFailedEvent;

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            try
            {
                var conversionParameters = new Dictionary<string, string>();
                conversionParameters.Add("af_content_id", "1");
                conversionParameters.Add("af_content_type", "category_rewardedvideo");
                conversionParameters.Add("af_currency", "USD");
                conversionParameters.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("ad_watched_monetized_admob", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_fan", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", conversionParameters);
            }
            catch (System.Exception e)
            {

            }
        }
        else
        {
            var vungleExtras = new VungleRewardedVideoMediationExtras();
            vungleExtras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT" });
            var colonyExtras = new AdColonyMediationExtras();
            colonyExtras.SetGDPRRequired(true);
            colonyExtras.SetGDPRConsentString("1");
            AdRequest request = new AdRequest.Builder()
                .AddMediationExtras(vungleExtras)
                .AddMediationExtras(colonyExtras)
                .Build();
            rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
            IronSource.Agent.showRewardedVideo();
        }
    }

    public void ShowInterstitial()
    {
        if (isremoveads)
        {
            return;
        }
        // Cooldown check. For example, with timerad 30 and the last show at 100s, a call at 120s
        // returns, and one at 131s goes on. A negative timestamp passed to setLastAdTime turns the
        // check off.
        if (lastAdTime >= 0 && Time.time - lastAdTime < GlobalVariable.timerad)
        {
            return;
        }
        // The cooldown restarts even when neither source has an interstitial ready.
        lastAdTime = Time.time;
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            // A new AdMob interstitial is requested right after Show, so the next call has one
            // loading.
            RequestInterstitialAdmob();

            try
            {
                var conversionParameters = new Dictionary<string, string>();
                conversionParameters.Add("af_content_id", "2");
                conversionParameters.Add("af_content_type", "category_interstitial");
                conversionParameters.Add("af_currency", "USD");
                conversionParameters.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("ad_watched_monetized_admob", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_fan", conversionParameters);
                AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", conversionParameters);
            }
            catch (System.Exception e)
            {

            }
        }
        else
        {
            print("Interstitial is not ready yet.");
            // Fallback: requests AdMob for next time, shows an IronSource interstitial if one is
            // ready, and always asks IronSource to load another.
            RequestInterstitialAdmob();
            if (IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.showInterstitial();
            }
            IronSource.Agent.loadInterstitial();
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleOnAdFailedToLoad event received.");
    }

    /// <summary>
    /// Tells the UI the banner area is in use before showing it, unless the game hid the banner.
    /// The failure handler reports the opposite.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        if (bannerHidden)
        {
            return;
        }
        // The visibility callback is optional and skipped when nothing is registered.
        if (GlobalFunction.returnBannerVisibility != null)
        {
            GlobalFunction.returnBannerVisibility(true);
        }
        bannerView.Show();
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        if (GlobalFunction.returnBannerVisibility != null)
        {
            GlobalFunction.returnBannerVisibility(false);
        }
        // Hides the banner view after the load failure has been reported.
        bannerView.Hide();
    }
}
