/*
 * Ties a banner-ad request to this component's enabled state. Enabling adds a request to the
 * shared AdBannerEnabler, and disabling withdraws it.
 */
using System.Collections;
using TordeRel;

public class AdBanner : InitializationBehaviour
{
    private AdBannerEnabler adBannerEnabler;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out adBannerEnabler));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        adBannerEnabler.RequestBanner();
    }

    protected override void OnDisableEx()
    {
        adBannerEnabler.ReleaseBanner();
        base.OnDisableEx();
    }
}
