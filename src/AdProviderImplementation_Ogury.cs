/*
 * Adapts the WPresage SDK to the AdProviderImplementationBase contract, offering only fullscreen
 * ads. Init starts the SDK, and a fullscreen show request goes through ShowInterstitial, which
 * asks WPresage for an interstitial with this object as its IADHandler, so the SDK's callbacks
 * land here. When no ad is found, the base class is told that the last fullscreen ad was
 * unavailable.
 */
using UnityEngine;
using WPresage;

public class AdProviderImplementation_Ogury : TordeRel.AdProvider.AdProviderImplementationBase, WPresage.IADHandler
{
    /// <summary>
    /// Set when the app was paused for an ad; _Unpause resumes only while it is set and then clears
    /// it, so repeated calls unpause just once.
    /// </summary>
    private bool _pauseCalled = false;
    bool _isInitialized = false;

    public AdProviderImplementation_Ogury()
    {
    }

    private void _Unpause()
    {
        if (_pauseCalled)
        {
            ApplicationPauser.Unpause(true);
            _pauseCalled = false;
        }
    }

    public override void Init()
    {
        Debug.Log("Ogury: Init Ad Provider Ogury Android");

        _isInitialized = true;

        WPresage.WPresage.Initialize();
    }

    public override void DeInit()
    {
        if (_isInitialized)
        {

            _isInitialized = false;
        }
    }


    #region iadhandler
    public void OnAdNotFound()
    {
        Debug.Log("Ogury: onAdNotFound");
        // Lets the base class know the pending fullscreen request ended without an ad.
        _NotifyLastFullScreenAdNotAvailable();
    }

    public void OnAdFound()
    {
        Debug.Log("Ogury: onAdFound");
    }


    public void OnAdClosed()
    {
        Debug.Log("Ogury: onAdClosed");
    }
    #endregion

    public void ShowInterstitial(string location)
    {
        Debug.Log("Ogury: ShowInterstitial");
        // Passing this object as the handler routes OnAdFound, OnAdNotFound and OnAdClosed back to
        // this class.
        WPresage.WPresage.AdToServe("interstitial", this);

    }

    public void CacheInterstitial(string location)
    {
    }

    // fullscreen ad
    protected override void _CacheFullscreenAd(string internalLocationID)
    {
        CacheInterstitial(internalLocationID);
    }

    protected override void _ShowFullscreenAd(string internalLocationID)
    {
        ShowInterstitial(internalLocationID);
    }

    protected override bool _HasCachedFullscreenAd(string internalLocationID)
    {
        // No ad is ever reported as cached, for any location.
        return false;
    }

    public override TordeRel.AdProvider.AdProviderImplementationFeatures GetSupportedFeatures()
    {
        TordeRel.AdProvider.AdProviderImplementationFeatures features = new TordeRel.AdProvider.AdProviderImplementationFeatures();

        // Only fullscreen ads are flagged; other flags keep whatever the constructor sets.
        features.supportsFullscreenAds = true;

        return features;
    }

    public override void ReportIAPState(TordeRel.AdProvider.AdProvider.InAppPurchase iap,
        TordeRel.AdProvider.AdProvider.InAppPurchaseState state)
    {
    }

    public override bool HasCachedMoreApps() 
    {
        return false;
    }

    public override void CacheMoreApps() { }
    public override void ShowMoreApps() { }
    public override void CacheBanner(TordeRel.AdProvider.BannerPlacement placement) {}
    public override void ShowBanner() {}
    public override void HideBanner(){}
    public override void RefreshBanner() {}
    public override void ShowOfferwall() { }
}
