using UnityEngine;

namespace TordeRel.AdProvider
{
	/// <summary>
	/// One ad network, on the AdProvider's GameObject. The AdProvider initializes it and asks it for ads by the
	/// internal id of a location.
	/// </summary>
	public abstract class AdProviderImplementationBase : MonoBehaviour
	{
		public abstract void Init();
		public abstract void DeInit();

		/// <summary>The initialization that every network shares: the fullscreen ad of each location is cached.</summary>
		protected void InitBase()
		{
			foreach (AdLocation location in System.Enum.GetValues(typeof(AdLocation)))
			{
				_CacheFullscreenAd(location.ToString());
			}
		}

		/// <summary>Tells the AdProvider that the last fullscreen ad asked for is not there, so it asks the next network.</summary>
		protected void _NotifyLastFullScreenAdNotAvailable()
		{
			AdProvider.OnFullscreenAdNotAvailable();
		}

		public void ShowFullscreenAd(string internalLocationID)
		{
			_ShowFullscreenAd(internalLocationID);
		}

		public bool HasCachedFullscreenAd(string internalLocationID)
		{
			return _HasCachedFullscreenAd(internalLocationID);
		}

		protected abstract void _CacheFullscreenAd(string internalLocationID);
		protected abstract void _ShowFullscreenAd(string internalLocationID);
		protected abstract bool _HasCachedFullscreenAd(string internalLocationID);

		public abstract AdProviderImplementationFeatures GetSupportedFeatures();
		// A network offers none of the following unless it overrides them.
		public virtual void ReportIAPState(AdProvider.InAppPurchase iap, AdProvider.InAppPurchaseState state)
		{
		}

		public virtual bool HasCachedMoreApps()
		{
			return false;
		}

		public virtual void CacheMoreApps()
		{
		}

		public virtual void ShowMoreApps()
		{
		}

		public virtual void CacheBanner(BannerPlacement placement)
		{
		}

		public virtual void ShowBanner()
		{
		}

		public virtual void HideBanner()
		{
		}

		public virtual void RefreshBanner()
		{
		}

		public virtual void ShowOfferwall()
		{
		}

		public virtual void FirePendingOfferwallEvents()
		{
		}

		public virtual bool IsOfferwallAvailable()
		{
			return false;
		}
	}

	/// <summary>What an ad network offers.</summary>
	public class AdProviderImplementationFeatures
	{
		public bool supportsFullscreenAds;
		public bool supportsOfferwall;
	}

	public enum BannerPlacement
	{
		Top,
		Bottom
	}
}
