// Stand-in for the game's wrappers over the AdMob ads plug-in, which is not available here: an ad service is not
// rebuilt, so the banner is only marked as cached, shown or hidden, and there are no fullscreen ads.
using TordeRel.AdProvider;

/// <summary>
/// The AdMob banner of the free edition.
/// </summary>
public abstract class AdProviderImplementation_AdMob : AdProviderImplementationBase
{
	public bool isBannerCached { get; private set; }
	public bool isBannerShown { get; private set; }

	public override void Init()
	{
		InitBase();
	}

	public override void DeInit()
	{
		isBannerShown = false;
	}

	protected override void _CacheFullscreenAd(string internalLocationID)
	{
	}

	protected override void _ShowFullscreenAd(string internalLocationID)
	{
		_NotifyLastFullScreenAdNotAvailable();
	}

	protected override bool _HasCachedFullscreenAd(string internalLocationID)
	{
		return false;
	}

	public override AdProviderImplementationFeatures GetSupportedFeatures()
	{
		return new AdProviderImplementationFeatures();
	}

	public override void CacheBanner(BannerPlacement placement)
	{
		isBannerCached = true;
	}

	public override void ShowBanner()
	{
		isBannerShown = isBannerCached;
	}

	public override void HideBanner()
	{
		isBannerShown = false;
	}
}

public class AdProviderImplementation_AdMob_Android : AdProviderImplementation_AdMob
{
}

public class AdProviderImplementation_AdMob_iOS : AdProviderImplementation_AdMob
{
}
