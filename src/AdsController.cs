/*
 * Routes the game's ad requests through one persistent object. Start brings up the AdMob,
 * AdColony, Fyber, Vungle, MyOffers and NativeX SDKs, and SDK callbacks keep fields that hold
 * whichever rewarded video, offerwall or interstitial each provider has ready. When the game asks
 * for a video, a provider is picked and its run method stores the requested CallPoint and reward
 * in _videoType and _videoReward before showing. The provider's completion callback later reads
 * those two fields back to raise the static videoViewed event, so the most recent request decides
 * what gets reported. Offerwall payouts go out through offersComplete instead, and debug-only
 * flags can switch single providers off.
 */
using UnityEngine;
using AdColony;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using FyberPlugin;
using NativeX.UnityPlugin;
using System.Linq;

public class AdsController : MonoBehaviour
{
    /// <summary>
    /// Names the place in the game that triggered an ad or offer; Analytics turns members into
    /// event keys with Enum.GetName, so renaming a member changes the reported keys.
    /// </summary>
    public enum CallPoint
    {
        Doubling,
        Gift,
        Ribbon,
        Boost,
        Super,
        Mega,
        Cool,
        Best,
        Top,
        Amazing,
        Perfect,
        Interstitial
    }

    /// <summary>
    /// None is used here only to log a Boost request that no provider could serve; ShowVideo has no
    /// case for it.
    /// </summary>
    public enum AdProviders
    {
        AdColony,
        Vungle,
        Fyber,
        None
    }

    /// <summary>
    /// Tags the source passed with offersComplete; this class raises it with NativeX, Fyber and
    /// MyOffers.
    /// </summary>
    public enum AdType
    {
        NativeX,
        Fyber,
        MyOffers,
        VideoMultiplier,
        VideoDoubleReward,
        VideoGift,
        VideoPeriodical
    }



    private readonly string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";
    private readonly string ADCOLONY_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";

    private readonly string FYBER_APP_ID = "YOUR_FYBER_APP_ID";
    private readonly string FYBER_SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";

    private readonly string VUNGLE_APP_ID_ANDROID = "YOUR_VUNGLE_APP_ID";

    private readonly string MYOFFERS_API_KEY = "YOUR_MYOFFERS_API_KEY";

    private readonly string NATIVEX_API_KEY = "YOUR_NATIVEX_API_KEY";

    private readonly string APPNEXT_INTERSTITIAL_PLACEMENT_ID = string.Empty;
    private readonly string APPNEXT_BANNER_KEY = string.Empty;
    private readonly string APPNEXT_REWARDED_VIDEO_KEY = string.Empty;

    /// <summary>
    /// Set by the run methods just before an ad starts and read back by the Vungle, AdColony and
    /// Fyber completion callbacks, as is _videoReward; a second request before the first finishes
    /// overwrites both.
    /// </summary>
    private CallPoint _videoType;
    private CallPoint _interstitialPoint;

    /// <summary>
    /// Arguments are call point, reward and a completion flag: IsCompletedView for Vungle, success
    /// for AdColony, and true for Fyber currency and interstitial closes.
    /// </summary>
    public static event Action<AdsController.CallPoint, int, bool> videoViewed;
    /// <summary>
    /// Arguments are the source and a whole-number amount.
    /// </summary>
    public static event Action<AdsController.AdType, int> offersComplete;

    private readonly float _interstitialDelay = 2f;

    /// <summary>
    /// Stays MinValue until a video path, AdColony close, Vungle finish, interstitial close or
    /// showInterstitial stamps it with local time.
    /// </summary>
    private DateTime _lastVideoTime = DateTime.MinValue;

    public DateTime LastVideoTime
    {
        get { return this._lastVideoTime; }
    }
    private int _videoReward;
    private int tapjoySpentBalance;
    /// <summary>
    /// Changed only by the AdMob callbacks: true once an interstitial loads, false after a load
    /// failure or a close.
    /// </summary>
    private bool interstitialAvailable;

    /// <summary>
    /// Filled when AdColony returns a requested ad, cleared again on close or expiry.
    /// </summary>
    private InterstitialAd _adColonyAd;

    /// <summary>
    /// The two Fyber ads are held from OnFyberAdAvailable until started; both the show path and
    /// OnFyberAdStarted null them, so one Ad object is not started twice.
    /// </summary>
    private Ad _fyberOfferwall;

    private Ad _fyberRewardedVideo;

    /// <summary>
    /// Mirrors the most recent Vungle adPlayableEvent.
    /// </summary>
    private bool isVungleAvailable = false;

    private NativeXAndroid nativeX;

    private static AdsController _instance;

    public static AdsController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Joins the configured IDs into one newline-separated string.
    /// </summary>
    public string Keys
    {
        get
        {
            return "\nADCOLONY: " + ADCOLONY_APP_ID + "\n" + ADCOLONY_ZONE_ID + "\n Fyber: " + FYBER_APP_ID + "\n" + FYBER_SECURITY_TOKEN + "\n Vungle: " + VUNGLE_APP_ID_ANDROID + "\n MyOffers: " + MYOFFERS_API_KEY + "\n Nativex: " + NATIVEX_API_KEY + "\n Appnext: " + APPNEXT_INTERSTITIAL_PLACEMENT_ID + "\n " + APPNEXT_BANNER_KEY + "\n " + APPNEXT_REWARDED_VIDEO_KEY;
        }
    }

    private bool appnextFlag = false;
    public bool AppnextFlag
    {
        get
        {
            return this.appnextFlag;
        }
        set
        {
            if(Debug.isDebugBuild)
            {
                appnextFlag = value;
            }
        }
    }
    /// <summary>
    /// When true, FyberFlag, VungleFlag and AdColonyFlag each take their provider out of
    /// isVideoAvailable and its run method; the setters ignore writes outside debug builds, so
    /// release builds keep the stored values at false.
    /// </summary>
    private bool fyberFlag = false;
    public bool FyberFlag
    {
        get
        {
            return this.fyberFlag;
        }
        set
        {
            if (Debug.isDebugBuild)
            {
                fyberFlag = value;
            }
        }
    }

    private bool vungleFlag = false;
    public bool VungleFlag
    {
        get
        {
            return this.vungleFlag;
        }
        set
        {
            if (Debug.isDebugBuild)
            {
                vungleFlag = value;
            }
        }
    }
    private bool adColonyFlag = false;
    public bool AdColonyFlag
    {
        get
        {
            return this.adColonyFlag;
        }
        set
        {
            if (Debug.isDebugBuild)
            {
                adColonyFlag = value;
            }
        }
    }

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys only this component, so
    /// Instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(_instance);
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// UM_AdManager may already be initialized elsewhere, and then the second Init and interstitial
    /// load are skipped.
    /// </summary>
    void Start()
    {
        if (!UM_AdManager.IsInited)
            initAdMob();
        
        initAdColony();
        initFyber();
        initVungle();
        initMyOffers();
        initNativeX();
    }

    void Update()
    {

    }

    /// <summary>
    /// Unity calls OnEnable before Start, so these handlers are attached before initFyber sends its
    /// first requests. OnDisable removes the same set, because the static events would otherwise
    /// keep calling a disabled controller.
    /// </summary>
    void OnEnable()
    {
        FyberCallback.NativeError += OnNativeExceptionReceivedFromFyberSDK;
        FyberCallback.AdAvailable += OnFyberAdAvailable;
        FyberCallback.AdNotAvailable += OnFyberAdNotAvailable;
        FyberCallback.RequestFail += OnFyberRequestFail;
        FyberCallback.VirtualCurrencySuccess += OnFyberCurrencyResponse;
        FyberCallback.VirtualCurrencyError += OnFyberCurrencyErrorResponse;
        FyberCallback.AdStarted += OnFyberAdStarted;
        FyberCallback.AdFinished += OnFyberAdFinished;
        UM_AdManager.OnInterstitialClosed += UM_AdManager_OnInterstitialClosed;
        UM_AdManager.OnInterstitialLoaded += UM_AdManager_OnInterstitialLoaded;
        UM_AdManager.OnInterstitialLoadFail += UM_AdManager_OnInterstitialLoadFail;
    }

    void OnDisable()
    {
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromFyberSDK;
        FyberCallback.AdAvailable -= OnFyberAdAvailable;
        FyberCallback.AdNotAvailable -= OnFyberAdNotAvailable;
        FyberCallback.RequestFail -= OnFyberRequestFail;
        FyberCallback.VirtualCurrencySuccess -= OnFyberCurrencyResponse;
        FyberCallback.VirtualCurrencyError -= OnFyberCurrencyErrorResponse;
        FyberCallback.AdStarted -= OnFyberAdStarted;
        FyberCallback.AdFinished -= OnFyberAdFinished;
        UM_AdManager.OnInterstitialClosed -= UM_AdManager_OnInterstitialClosed;
        UM_AdManager.OnInterstitialLoaded -= UM_AdManager_OnInterstitialLoaded;
        UM_AdManager.OnInterstitialLoadFail -= UM_AdManager_OnInterstitialLoadFail;
    }

    /// <summary>
    /// On resume, Fyber is asked for the virtual currency delta (answered in
    /// OnFyberCurrencyResponse), Vungle resumes, and pending NativeX rewards are collected.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Vungle.onPause();
        }
        else
        {
            FyberPlugin.VirtualCurrencyRequester.Create()
            .NotifyUserOnReward(false)
            .Request();

            Vungle.onResume();
            getNativeXRewards();
        }
    }

    #region Offerwall

    /// <summary>
    /// Dropping the reference after Start keeps the same Ad from being started again; a replacement
    /// is requested when OnFyberAdFinished sees the wall close. Online with nothing cached, the
    /// call does nothing.
    /// </summary>
    public void ShowFyberOfferWall()
    {
        if (Utils.isOnline())
        {
            if (this._fyberOfferwall != null)
            {
                _fyberOfferwall.Start();
                _fyberOfferwall = null;
            }
        }
        else
        {
            AlertsController.Instance.showNoInternetAlert();
        }
    }

    public void showMyOfferOfferwall()
    {
        if (Utils.isOnline())
        {
            MyOffersSDK.showOfferWall();
        }
        else
        {
            AlertsController.Instance.showNoInternetAlert();
        }
    }

    /// <summary>
    /// Shows the STOREOPEN placement fetched in initNativeX; the toast appears before the attempt
    /// whatever its outcome.
    /// </summary>
    public void showNativeXOfferwall()
    {
        if (Utils.isOnline())
        {
            Toast.Instance.Show("Offers is loading");
            if (!NativeXPlugin.ShowAd(NativeXAdPlacement.STOREOPEN))
            {
            }
        }
        else
        {
            AlertsController.Instance.showNoInternetAlert();
        }
    }
    #endregion
    #region Video

    /// <summary>
    /// ORs the enabled providers, so the result is true if any of them holds a ready ad. When
    /// AdColony is enabled but has no unexpired ad, a new AdColony request is sent, so polling this
    /// method also refills AdColony. Example: AdColony empty, Vungle playable, Fyber flag set gives
    /// a request sent and true returned.
    /// </summary>
    public bool isVideoAvailable()
    {
        bool result = false;

        if (!adColonyFlag)
        {
            if (this._adColonyAd != null && !this._adColonyAd.Expired)
            {
                result = true;
            }
            else
            {
                adColonyRequestAd();
            }
        }
        else
        {
            result = false;
        }


        if (!vungleFlag)
        {
            if (isVungleAvailable)
                result = true;
        }

        if (!fyberFlag)
        {
            // Fyber counts only while online, matching runFyberVideo, which refuses to start
            // offline.
            if (_fyberRewardedVideo != null && Utils.isOnline())
                result = true;
        }
        return result;
    }

    /// <summary>
    /// Each call point has its own provider order, and || stops at the first run method that starts
    /// an ad. Call points without a case, such as Gift or Mega, do nothing. Here only Boost and
    /// Ribbon stamp _lastVideoTime.
    /// </summary>
    public void PlayVideoAd(CallPoint point, int reward)
    {

        switch (point)
        {
            case CallPoint.Boost:
                // Example: with the AdColony flag set and Vungle playable, runAdcolony returns
                // false, runVungle plays, and the time is stamped.
                if (runAdcolony(point, reward) || runVungle(point, reward))
                {
                    _lastVideoTime = DateTime.Now;
                }
                else
                {
                    Analytics.Instance.addVideoEvent(point, AdProviders.None);
                }
                break;

            case CallPoint.Ribbon:
                if (runAdcolony(point, reward) || runVungle(point, reward) || runFyberVideo(point, reward))
                {
                    _lastVideoTime = DateTime.Now;
                    Debug.Log("Ribbon Viewed");
                }
                break;

            case CallPoint.Amazing:
                if (runFyberVideo(point, reward) || runVungle(point, reward))
                {
                    Debug.Log("Gift VideoAd Viewed");
                }
                else
                {
                    Toast.Instance.Show("No video available");
                }
                break;

            case CallPoint.Doubling:
                if (runAdcolony(point, reward) || runVungle(point, reward) || runFyberVideo(point, reward))
                {
                    Debug.Log("VideoAd --> Doubling vewed");
                }
                break;

        }
    }

    /// <summary>
    /// Uses exactly one provider with no fallback; AdProviders.None matches no case and does
    /// nothing.
    /// </summary>
    public void ShowVideo(CallPoint point, AdProviders provider, int reward)
    {
        switch (provider)
        {
            case AdProviders.AdColony:
                if (runAdcolony(point, reward))
                {
                    Debug.Log(name + " Adcolony");
                }
                else
                {
                    Toast.Instance.Show("No video available");
                }
                break;

            case AdProviders.Fyber:
                if (runFyberVideo(point, reward))
                {
                    Debug.Log(name + " Fyber");
                }
                else
                {
                    Toast.Instance.Show("No video available");
                }
                break;

            case AdProviders.Vungle:
                if (runVungle(point, reward))
                {
                    Debug.Log(name + " Vungle");
                }
                else
                {
                    Toast.Instance.Show("No video available");
                }
                break;
        }
    }

    /// <summary>
    /// Returns true only after starting a held rewarded video. Offline, it shows the no-internet
    /// alert and returns false, so inside a PlayVideoAd chain the alert can appear while the chain
    /// still moves on to the next provider.
    /// </summary>
    public bool runFyberVideo(CallPoint point, int reward)
    {
        if (!fyberFlag)
        {
            if (Utils.isOnline())
            {
                if (this._fyberRewardedVideo != null)
                {
                    _fyberRewardedVideo.Start();
                    Analytics.Instance.addVideoEvent(point, AdProviders.Fyber);
                    _fyberRewardedVideo = null;
                    // Kept for OnFyberCurrencyResponse, which raises videoViewed with these values
                    // when the currency delta is exactly 500.
                    _videoReward = reward;
                    _videoType = point;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                AlertsController.Instance.showNoInternetAlert();
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Reward and call point are stored before ShowAd so OnRewardGranted can report them; the ad
    /// reference stays until OnClosed clears it and requests another.
    /// </summary>
    public bool runAdcolony(CallPoint point, int reward)
    {
        if (!adColonyFlag)
        {
            if (_adColonyAd != null)
            {
                _videoReward = reward;
                _videoType = point;
                AdColony.Ads.ShowAd(_adColonyAd);
                Analytics.Instance.addVideoEvent(point, AdProviders.AdColony);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Plays with incentivized set to false; the reward is reported by the onAdFinishedEvent
    /// handler from initVungle. isVungleAvailable is not cleared here and changes only on the next
    /// adPlayableEvent.
    /// </summary>
    public bool runVungle(CallPoint point, int reward)
    {
        if (!vungleFlag)
        {
            if (this.isVungleAvailable)
            {
                Analytics.Instance.addVideoEvent(point, AdProviders.Vungle);
                _videoReward = reward;
                _videoType = point;
                Vungle.playAdWithOptions(new Dictionary<string, object>() { { "incentivized", false }, { "orientation", AdOrientation.AUTO_ROTATE } });
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    #endregion

    #region Banner

    /// <summary>
    /// Each call creates and shows another bottom-centre banner with a new id.
    /// </summary>
    public void enableBannerAd()
    {
        if (!UM_AdManager.IsInited)
            initAdMob();
        int bannerId = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        UM_AdManager.ShowBanner(bannerId);
    }

    #endregion

    #region Interstitial

    /// <summary>
    /// Returns whether an AdMob interstitial was queued. The ad itself is shown later from the wait
    /// alert's callback, and the reward is raised in UM_AdManager_OnInterstitialClosed.
    /// </summary>
    public bool showInterstitial(CallPoint point)
    {
        bool result = false;
        if (isInterstitialAvailable())
        {
            _interstitialPoint = point;
            Analytics.Instance.addInterstitialEvent(point, Analytics.AnalyticsValue.Impression);
            AlertsController.Instance.showWaitAlert(showInterstitialBanner);
            result = true;
        }

        // Stamped whether or not an interstitial was available.
        _lastVideoTime = DateTime.Now;
        return result;
    }

    public bool isInterstitialAvailable()
    {
        return interstitialAvailable;
    }
    #endregion


    private void showInterstitialBanner()
    {

        UM_AdManager.ShowInterstitialAd();
    }
    #region Инициализация сдк реклам и их колбеки
    /// <summary>
    /// Fetching right after Initialize prepares the STOREOPEN placement that showNativeXOfferwall
    /// shows.
    /// </summary>
    private void initNativeX()
    {
        nativeX = new NativeXAndroid(NATIVEX_API_KEY);
        NativeXPlugin.Initialize(nativeX);
        requestNativeX();
    }
    /// <summary>
    /// Rewards arrive through OnRewards and are handled by MyOffersSDK_OnRewards.
    /// </summary>
    private void initMyOffers()
    {
        MyOffersSDK.setDebug(true);
        MyOffersSDK.init(MYOFFERS_API_KEY, "");
        MyOffersSDK.OnRewards += MyOffersSDK_OnRewards;
    }

    /// <summary>
    /// Loading right after Init lets interstitialAvailable turn true once OnInterstitialLoaded
    /// fires.
    /// </summary>
    private void initAdMob()
    {
        UM_AdManager.Init();
        UM_AdManager.LoadInterstitialAd();
    }

    /// <summary>
    /// The handlers are attached before Vungle.init runs.
    /// </summary>
    private void initVungle()
    {
        Vungle.adPlayableEvent += (bool isAdAvailable) =>
        {
            isVungleAvailable = isAdAvailable;
            if (isAdAvailable)
            {
                Debug.Log("An ad is ready to show!");
            }
            else
            {
                Debug.Log("No ad is available at this moment.");
            }
        };

        // The time is stamped only when something listens to videoViewed; the completion flag is
        // IsCompletedView.
        Vungle.onAdFinishedEvent += (args) =>
        {
            if (AdsController.videoViewed != null)
            {
                _lastVideoTime = DateTime.Now;
                AdsController.videoViewed(_videoType, _videoReward, args.IsCompletedView);
            }
        };

        Vungle.init(VUNGLE_APP_ID_ANDROID, "Test_iOS", "Test_Windows");
    }

    /// <summary>
    /// Both requests are answered through the FyberCallback handlers attached in OnEnable.
    /// </summary>
    private void initFyber()
    {
        Fyber
             .With(FYBER_APP_ID)
             .WithSecurityToken(FYBER_SECURITY_TOKEN)
             .Start();

        fyberOfferWallRequest();
        fyberVideoRequest();


    }

    /// <summary>
    /// Wires the AdColony lifecycle (request, close, expiry, reward) to _adColonyAd before
    /// configuring one zone and sending the first request.
    /// </summary>
    private void initAdColony()
    {
        AdColony.Ads.OnConfigurationCompleted += (List<AdColony.Zone> zones_) =>
        {
            if (zones_ == null || zones_.Count <= 0)
            {
                Debug.Log("Configure Failed");
            }
            else
            {
                Debug.Log("Configure Succeeded.");
            }
        };

        AdColony.Ads.OnRequestInterstitial += (ad_) =>
        {
            this._adColonyAd = ad_;
        };

        AdColony.Ads.OnRequestInterstitialFailed += () =>
        {
        };

        AdColony.Ads.OnOpened += (ad_) =>
        {
        };

        // Closing clears the used ad, requests the next one and stamps the time.
        AdColony.Ads.OnClosed += (ad_) =>
        {
            this._adColonyAd = null;
            adColonyRequestAd();
            _lastVideoTime = DateTime.Now;
        };

        // Expiry clears without re-requesting; the next isVideoAvailable call sends the request.
        AdColony.Ads.OnExpiring += (ad_) =>
        {
            this._adColonyAd = null;
        };

        AdColony.Ads.OnIAPOpportunity += (ad_, iapProductId_, engagement_) =>
        {
        };

        AdColony.Ads.OnCustomMessageReceived += (type, message) =>
        {
        };

        // Reports the stored call point and reward, with success as the completion flag.
        AdColony.Ads.OnRewardGranted += (zoneId, success, name, amount) =>
        {
            if (AdsController.videoViewed != null)
            {
                AdsController.videoViewed(_videoType, _videoReward, success);
            }
        };

        Debug.Log("**** Configure ADC SDK ****");
        AppOptions app_Options = new AdColony.AppOptions();
        app_Options.AdOrientation = AdOrientationType.AdColonyOrientationAll;

        // Configuration and every request use this same single zone.
        string[] zones = new string[1] { ADCOLONY_ZONE_ID };

        AdColony.Ads.Configure(ADCOLONY_APP_ID, app_Options, zones);

        adColonyRequestAd();

    }

    //REQUESTS
    #region Fyber Reqs
    private void fyberOfferWallRequest()
    {
        OfferWallRequester
            .Create()
            .Request();
    }

    private void fyberVideoRequest()
    {
        FyberPlugin.RewardedVideoRequester.Create()
            .NotifyUserOnCompletion(false)
            .Request();
    }

    /// <summary>
    /// Starting an ad clears its field so it cannot be shown again.
    /// </summary>
    private void OnFyberAdStarted(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                this._fyberOfferwall = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                this._fyberRewardedVideo = null;
                break;
        }
    }

    /// <summary>
    /// A close of either format requests a replacement ad of that format.
    /// </summary>
    private void OnFyberAdFinished(AdResult result)
    {
        switch (result.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                Debug.Log("Ofw closed with result: " + result.Status + "and message: " + result.Message);

                fyberOfferWallRequest();
                break;
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("Ofw closed with result: " + result.Status + "and message: " + result.Message);

                fyberVideoRequest();

                if (result.Status == AdStatus.NORMAL && result.Message == "CLOSE_FINISHED")
                {

                }
                break;
        }
    }

    public void OnNativeExceptionReceivedFromFyberSDK(string message)
    {
        Debug.LogError(message);
    }

    private void OnFyberAdAvailable(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                this._fyberOfferwall = ad;
                break;
            case AdFormat.REWARDED_VIDEO:
                this._fyberRewardedVideo = ad;
                break;
        }
    }

    /// <summary>
    /// An unavailable answer triggers an immediate new request, repeating until the SDK reports an
    /// ad.
    /// </summary>
    private void OnFyberAdNotAvailable(AdFormat adFormat)
    {
        switch (adFormat)
        {
            case AdFormat.OFFER_WALL:
                this._fyberOfferwall = null;
                fyberOfferWallRequest();
                break;
            case AdFormat.REWARDED_VIDEO:
                this._fyberRewardedVideo = null;
                fyberVideoRequest();
                break;
        }
    }

    private void OnFyberRequestFail(RequestError error)
    {
        Debug.Log("OnRequestError: " + error.Description);
    }

    /// <summary>
    /// Deltas above 500 count as offerwall payouts and deltas of exactly 500 as a finished video.
    /// Examples: 800 raises offersComplete(Fyber, 800), 500 raises videoViewed, and 300 is only
    /// logged.
    /// </summary>
    public void OnFyberCurrencyResponse(VirtualCurrencyResponse response)
    {
        if ((offersComplete != null) && response.DeltaOfCoins > 500)
        {
            Analytics.Instance.offerwallEvent(CallPoint.Cool, Analytics.AnalyticsValue.Complete);
            offersComplete(AdType.Fyber, (int)response.DeltaOfCoins);
        }
        else if (videoViewed != null && response.DeltaOfCoins == 500)
        {
            videoViewed(_videoType, _videoReward, true);
        }
        Debug.Log(
            "Delta of coins: " + response.DeltaOfCoins + ". Transaction ID: " + response.LatestTransactionId + ".\n" +
            "Curreny ID: " + response.CurrencyId + ". Currency Name: " + response.CurrencyName);
    }

    public void OnFyberCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
    {
        Debug.Log(
            string.Format("Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}",
            vcsError.Type,
            vcsError.Code,
            vcsError.Message));
    }
    #endregion


    #region Adcolony Reqs
    private void adColonyRequestAd()
    {
        AdOptions ad_options = new AdOptions();
        AdColony.Ads.RequestInterstitialAd(ADCOLONY_ZONE_ID, ad_options);
    }

    #endregion

    #region myoffers colbeks
    /// <summary>
    /// Raises offersComplete once with the summed amount, then logs one Mega offerwall event per
    /// reward entry; three entries give one payout and three events.
    /// </summary>
    private void MyOffersSDK_OnRewards(OfferwallRewards rewards)
    {
        if (offersComplete != null && rewards.rewards.Length > 0)
        {

            offersComplete(AdType.MyOffers, rewards.getSumRewards());
            for(int i = 0; i < rewards.rewards.Length;i++)
            {
                Analytics.Instance.offerwallEvent(CallPoint.Mega, Analytics.AnalyticsValue.Complete);
            }
           
        }
    }
    #endregion

    #region nativeX callcacks
    void requestNativeX()
    {
        NativeXPlugin.FetchAd(NativeXAdPlacement.STOREOPEN);
    }


    /// <summary>
    /// Amounts are summed as double and truncated once, so 2.5 and 3.7 give 6.2, reported as 6.
    /// Nothing happens when no reward is available or nothing listens; the rewards then stay
    /// pending.
    /// </summary>
    void getNativeXRewards()
    {
        NativeXReward[] rewards;
        double sum = 0;
        if (offersComplete != null && NativeXPlugin.IsRewardAvailable())
        {
            rewards = NativeXPlugin.GetRewards();
            foreach (NativeXReward reward in rewards)
            {
                sum += reward.Amount;
                // One Best event is logged per reward, while offersComplete fires once with the
                // total.
                Analytics.Instance.offerwallEvent(CallPoint.Best, Analytics.AnalyticsValue.Complete);
            }
            offersComplete(AdType.NativeX, (int)sum);
        }

    }

    #endregion

    #endregion

    #region AdMob Колбеки
    //New AdMob SDK Callbacks

    private void UM_AdManager_OnInterstitialLoadFail()
    {
        // A failed load is retried at once.
        interstitialAvailable = false;
        UM_AdManager.LoadInterstitialAd();
    }

    private void UM_AdManager_OnInterstitialLoaded()
    {
        interstitialAvailable = true;
    }

    /// <summary>
    /// A closed interstitial counts as a completed view paying
    /// EggController.PERIODICAL_VIDEO_REWARD, and the next one is loaded.
    /// </summary>
    private void UM_AdManager_OnInterstitialClosed()
    {
        _lastVideoTime = DateTime.Now;
        interstitialAvailable = false;
        UM_AdManager.LoadInterstitialAd();
        if (AdsController.videoViewed != null)
        {
            AdsController.videoViewed(AdsController.CallPoint.Interstitial, EggController.PERIODICAL_VIDEO_REWARD, true);
        }
    }
    #endregion
}
