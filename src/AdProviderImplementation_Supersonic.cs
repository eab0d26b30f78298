/*
 * Adapts the Supersonic SDK to the AdProviderImplementationBase contract so that callers can show
 * interstitials as fullscreen ads and use the offerwall. Init subscribes SDK event handlers for
 * each enabled feature, starts the agent and initializes each enabled feature with appKey and the
 * advertising ID. Interstitial availability callbacks set a flag that gates both showing and the
 * cached-ad check. Offerwall credits are requested through FirePendingOfferwallEvents, both on
 * resume from pause and on a timed schedule after the offerwall initializes, and the credited
 * callback is forwarded to AdProvider.OnRewardPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TordeRel;
using TordeRel.AdProvider;
using AdProvider = TordeRel.AdProvider.AdProvider;


public class AdProviderImplementation_Supersonic : AdProviderImplementationBase
{
    /// <summary>
    /// Passed unchanged to every Supersonic init call in Init.
    /// </summary>
    public string appKey;

    /// <summary>
    /// These flags decide which handlers _RegisterEvents adds and _DeRegisterEvents removes, so
    /// changing them between Init and DeInit makes DeInit remove a different set than was added.
    /// </summary>
    public bool useOfferwall;
    public bool useRewardedVideos;
    public bool useInterstitials;

    /// <summary>
    /// Keeps Init from registering handlers and starting the agent twice; DeInit clears it so Init
    /// can run again.
    /// </summary>
    bool _isInitialized;
    
    /// <summary>
    /// The advertising ID, used as the user ID for every feature init.
    /// </summary>
    string _userID;

    /// <summary>
    /// Field distinct from the OnApplicationPause parameter of the same name; it remembers the last
    /// seen pause state.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// Written only by _InterstitialAvailabilityEvent and starts false, so no interstitial is shown
    /// before the SDK first reports one.
    /// </summary>
    bool _wasInterstitialReceived;

    /// <summary>
    /// Unity calls this on pause and resume; nothing happens before Init has run.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (_isInitialized)
        {
            if (isPaused)
            {
                Supersonic.Agent.onPause();
            }
            else
            {
                Supersonic.Agent.onResume();
            }

            // Fire pending offerwall events
            if (this.isPaused && !isPaused)
            {
                this.isPaused = false;
                FirePendingOfferwallEvents();
            }

            if (!this.isPaused && isPaused)
            {
                this.isPaused = true;
            }
        }
    }

    #region Custom Methods
    /// <summary>
    /// Only offerwall and interstitial events get handlers; rewarded videos are initialized in Init
    /// but have no events subscribed here.
    /// </summary>
    void _RegisterEvents()
    {


        if (useOfferwall)
        {
            SupersonicEvents.onOfferwallInitSuccessEvent += _OfferwallInitSuccessEvent;
            SupersonicEvents.onOfferwallClosedEvent += _OfferwallClosedEvent;
            SupersonicEvents.onOfferwallInitFailEvent += _OfferwallInitFailEvent;
            SupersonicEvents.onOfferwallOpenedEvent += _OfferwallOpenedEvent;
            SupersonicEvents.onOfferwallShowFailEvent += _OfferwallShowFailEvent;
            SupersonicEvents.onOfferwallAdCreditedEvent += _OfferwallAdCreditedEvent;
            SupersonicEvents.onGetOfferwallCreditsFailEvent += _GetOfferwallCreditsFailEvent;
        }
        if (useInterstitials)
        {
            SupersonicEvents.onInterstitialInitSuccessEvent += _InterstitialInitSuccessEvent;
            SupersonicEvents.onInterstitialInitFailEvent += _InterstitialInitFailEvent;
            SupersonicEvents.onInterstitialAvailabilityEvent += _InterstitialAvailabilityEvent;
        }
    }

    /// <summary>
    /// Must mirror _RegisterEvents exactly, using the same flags, so every handler added is
    /// removed.
    /// </summary>
    void _DeRegisterEvents()
    {


        if (useOfferwall)
        {
            SupersonicEvents.onOfferwallInitSuccessEvent -= _OfferwallInitSuccessEvent;
            SupersonicEvents.onOfferwallClosedEvent -= _OfferwallClosedEvent;
            SupersonicEvents.onOfferwallInitFailEvent -= _OfferwallInitFailEvent;
            SupersonicEvents.onOfferwallOpenedEvent -= _OfferwallOpenedEvent;
            SupersonicEvents.onOfferwallShowFailEvent -= _OfferwallShowFailEvent;
            SupersonicEvents.onOfferwallAdCreditedEvent -= _OfferwallAdCreditedEvent;
            SupersonicEvents.onGetOfferwallCreditsFailEvent -= _GetOfferwallCreditsFailEvent;
        }
        if (useInterstitials)
        {
            SupersonicEvents.onInterstitialInitSuccessEvent -= _InterstitialInitSuccessEvent;
            SupersonicEvents.onInterstitialInitFailEvent -= _InterstitialInitFailEvent;
            SupersonicEvents.onInterstitialAvailabilityEvent -= _InterstitialAvailabilityEvent;
        }
    }

    void _GetOfferwallCreditsFailEvent(SupersonicError error)
    {
        Debug.Log("Supersonic: _GetOfferwallCreditsFailEvent: " + error.ToString());
    }

    void _OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        // Indexing throws KeyNotFoundException if the SDK omits either key, and Convert throws if
        // a value is not numeric.
        int currentCredits = System.Convert.ToInt32(dict["credits"]);
        int totalCredits = System.Convert.ToInt32(dict["totalCredits"]);
        
        Debug.Log("Supersonic: OfferwallAdCreditedEvent, current credits = " + currentCredits + " totalCredits = " + totalCredits);


        // The reward is dropped when no listener is subscribed; nothing stores it for later.
        if (AdProvider.OnRewardPlayer != null)
        {
            AdProvider.OnRewardPlayer(new PlayerReward("credits", currentCredits, totalCredits));
        }
    }

    void _OfferwallShowFailEvent(SupersonicError error)
    {
        Debug.Log("Supersonic: _OfferwallShowFailEvent: " + error.ToString());
    }

    void _OfferwallOpenedEvent()
    {
        Debug.Log("Supersonic: _OfferwallOpenedEvent");
    }

    void _OfferwallInitFailEvent(SupersonicError error)
    {
        Debug.Log("Supersonic: _OfferwallInitFailEvent: " + error.ToString());
    }

    void _OfferwallClosedEvent()
    {
        Debug.Log("Supersonic: _OfferwallClosedEvent");
    }

    void _OfferwallInitSuccessEvent()
    {
        Debug.Log("Supersonic: _OfferwallInitSuccessEvent");

        // Starts the timed credit requests so credits earned in earlier sessions are picked up
        // soon after startup.
        StartCoroutine(PollOfferwallCredits());
    }

#endregion


#region Override Methods
    public override void Init()
    {
        Debug.Log("Supersonic: Init Ad Provider Supersonic");

        // A second Init call only logs.
        if (!_isInitialized)
        {
            // Handlers are subscribed before the agent starts and features initialize, so
            // callbacks raised during init reach them.
            _RegisterEvents();

            _userID = AndroidHelper.GetAdvertisingID();

            Supersonic.Agent.start();
            SupersonicConfig.Instance.setClientSideCallbacks(true);

            if (useOfferwall)
            {
                Debug.Log("Supersonic: initOfferwall");
                Supersonic.Agent.initOfferwall(appKey, _userID);
            }
            if (useRewardedVideos)
            {
                Debug.Log("Supersonic: initRewardedVideo");
                Supersonic.Agent.initRewardedVideo(appKey, _userID);
            }
            if (useInterstitials)
            {
                Debug.Log("Supersonic: initInterstitial");
                Supersonic.Agent.initInterstitial(appKey, _userID);
            }


            // Set before InitBase so the base setup sees this provider as already initialized.
            _isInitialized = true;
            InitBase();
        }
    }

    /// <summary>
    /// Only unsubscribes handlers; the agent is not stopped and the interstitial flag is not reset.
    /// </summary>
    public override void DeInit()
    {
        if (_isInitialized)
        {
            _DeRegisterEvents();

            _isInitialized = false;
        }
    }

    void _InterstitialInitFailEvent(SupersonicError error)
    {
        Debug.Log("Supersonic:_InterstitialInitFailEvent: " + error);
    }

    void _InterstitialInitSuccessEvent()
    {
        Debug.Log("Supersonic:_InterstitialInitSuccessEvent");
    }

    /// <summary>
    /// The flag follows the availability that the SDK reports in isAvailable.
    /// </summary>
    void _InterstitialAvailabilityEvent(bool isAvailable)
    {
        Debug.Log("Supersonic: _InterstitialAvailabilityEvent");

        _wasInterstitialReceived = isAvailable;
    }

    /// <summary>
    /// The location is ignored; when no interstitial is available the call does nothing and reports
    /// no failure.
    /// </summary>
    void _ShowInterstitial(string location)
    {
        if(_wasInterstitialReceived)
        {
            Supersonic.Agent.showInterstitial();
        }
    }

    
    protected override void _ShowFullscreenAd(string internalLocationID)
    {
        _ShowInterstitial(internalLocationID);
    }

    protected override bool _HasCachedFullscreenAd(string internalLocationID)
    {
        // "Cached" here means the SDK's last availability report was true; caching is left to the
        // SDK.
        return _wasInterstitialReceived;
    }

    protected override void _CacheFullscreenAd(string internalLocationID)
    {
        // nothing to do here
    }







    /// <summary>
    /// Returns which features are supported by this ad provider implementation.
    /// </summary>
    /// <returns>The supported features.</returns>
    /// 
    public override AdProviderImplementationFeatures GetSupportedFeatures()
    {
        // Both features are reported as supported regardless of the use flags.
        AdProviderImplementationFeatures features = new AdProviderImplementationFeatures
        {
            supportsFullscreenAds = true
            , supportsOfferwall = true
        };
        return features;
    }


    /// <summary>
    /// No-op like the more-apps and banner overrides below; those features are not supported here.
    /// </summary>
    public override void ReportIAPState(AdProvider.InAppPurchase iap, AdProvider.InAppPurchaseState state)
    {

    }

    /// <summary>
    /// Return bool of if a cached more apps ad is available.
    /// </summary>
    /// <returns>Bool of if a cached more apps ad is available.</returns>
    /// 
    public override bool HasCachedMoreApps()
    {
        // Always false, so callers find more-apps ads unavailable.
        return false;
    }

    public override void CacheMoreApps()
    {

    }

    public override void ShowMoreApps()
    {

    }

    public override void CacheBanner(BannerPlacement placement)
    {

    }

    public override void ShowBanner()
    {

    }

    public override void HideBanner()
    {

    }

    public override void RefreshBanner()
    {

    }

    /// <summary>
    /// Shows the offerwall.
    /// </summary>
    /// 
    public override void ShowOfferwall()
    {
        Debug.Log("Supersonic: ShowOfferwall");
        Supersonic.Agent.showOfferwall();
    }

    /// <summary>
    /// Calls events for pending offerwall events
    /// </summary>
    /// 
    public override void FirePendingOfferwallEvents()
    {
        // Base handling runs first; the SDK result then arrives asynchronously via
        // _OfferwallAdCreditedEvent or _GetOfferwallCreditsFailEvent.
        base.FirePendingOfferwallEvents();

        Debug.Log("Supersonic: getOfferwallCredits");
        Supersonic.Agent.getOfferwallCredits();  // Callback
    }

    /// <summary>
    /// Checks if the offerwall is ready to be displayed.
    /// </summary>
    /// 
    public override bool IsOfferwallAvailable()
    {
        // Asks the SDK directly each time rather than tracking availability locally.
        return Supersonic.Agent.isOfferwallAvailable();
    }

    /// <summary>
    /// Waits accumulate, so credits are requested about 1, 4, 14, 44 and 104 seconds after the
    /// coroutine starts.
    /// </summary>
    IEnumerator PollOfferwallCredits()
    {
        yield return new WaitForSeconds(1);
        FirePendingOfferwallEvents();
        yield return new WaitForSeconds(3);
        FirePendingOfferwallEvents();
        yield return new WaitForSeconds(10);
        FirePendingOfferwallEvents();
        yield return new WaitForSeconds(30);
        FirePendingOfferwallEvents();
        yield return new WaitForSeconds(60);
        FirePendingOfferwallEvents();
    }
#endregion
}
