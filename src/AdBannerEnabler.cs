/*
 * Decides when the banner ad is shown by counting requests from enabled AdBanner components. The
 * banner shows only when all of these hold: the count is positive, a three-second startup delay
 * has ended, an AdProvider instance exists, the app is the free version, and the profile lacks the
 * premium upgrade. It is hidden whenever the count is zero or less, which is checked on every
 * release and every frame.
 */
using System.Collections;
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class AdBannerEnabler : InitializationBehaviour
{
    private int count;
    private BridgeConstructorApplication bridgeConstructorApplication;
    private Profile profile;
    private CoroutineEx delayBanner;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeConstructorApplication),
            GetService(out profile)
            );

        Purchaser.FreeVersionPremiumUnlocked += AdProvider.HideBanner;

        delayBanner = StartCoroutine(DelayBanner());
    }

    private IEnumerable DelayBanner()
    {
        yield return new WaitForSeconds(3);
        // Clearing the handle before the check lets requests that arrived during the delay show
        // the banner now.
        delayBanner = null;

        CheckShowBanner();
    }

    protected override void OnDestroyEx()
    {
        Purchaser.FreeVersionPremiumUnlocked -= AdProvider.HideBanner;
        base.OnDestroyEx();
    }

    public void RequestBanner()
    {
        count++;
        CheckShowBanner();
    }

    private void CheckShowBanner()
    {
        if(delayBanner == null && 
           count > 0 &&  
           SingletonMonoBehaviour<AdProvider>.DoesInstanceExist() && 
           bridgeConstructorApplication.isFreeVersion && 
           !profile.isFreeVersionWithPremiumUpgrade)
        {
            AdProvider.ShowBanner();
        }
    }

    public void ReleaseBanner()
    {
        count--;
        CheckHideBanner();
    }

    private void CheckHideBanner()
    {
        if (count <= 0 && SingletonMonoBehaviour<AdProvider>.DoesInstanceExist())
        { 
            AdProvider.HideBanner();
        }
    }

    private void Update()
    {
        CheckHideBanner();
    }
}
