using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.AdProvider
{
	/// <summary>
	/// Shows the ads of the ad implementations on its GameObject: the banner, fullscreen ads and promotions at the
	/// game's locations, the offer wall and more apps. Its statics are safe to call when no AdProvider exists: then
	/// no ad is shown. Banners, fullscreen ads and promotions are for the free edition without the premium upgrade.
	/// </summary>
	public class AdProvider : SingletonMonoBehaviour<AdProvider>
	{
		public enum InAppPurchase
		{
		}

		public enum InAppPurchaseState
		{
		}

		/// <summary>Raised by an implementation when the player is rewarded, such as with offer wall coins.</summary>
		public static Action<PlayerReward> OnRewardPlayer;

		public BannerPlacement bannerPlacement = BannerPlacement.Bottom;

		[Tooltip("Opened by ShowMoreApps when no implementation has more apps: the developer's page in the store.")]
		public string moreAppsUrl;

		private readonly List<PlayerReward> rewards = new List<PlayerReward>();
		private AdProviderImplementationBase[] implementations = new AdProviderImplementationBase[0];

		// The implementations still to ask for the last fullscreen ad, when the one asked has none.
		private readonly Queue<AdProviderImplementationBase> fullscreenFallbacks = new Queue<AdProviderImplementationBase>();
		private string fullscreenLocationID;

		/// <summary>The rewards received since the start, so that a later listener can replay them.</summary>
		public static IEnumerable<PlayerReward> playerRewardsReceived
		{
			get { return DoesInstanceExist() ? Instance.rewards : new List<PlayerReward>(); }
		}

		protected override void Awake()
		{
			base.Awake();
			OnRewardPlayer += RememberReward;
		}

		private void Start()
		{
			implementations = GetComponents<AdProviderImplementationBase>().Where(i => i.enabled).ToArray();
			foreach (var implementation in implementations)
			{
				implementation.Init();
				implementation.CacheBanner(bannerPlacement);
			}
		}

		protected override void OnDestroy()
		{
			OnRewardPlayer -= RememberReward;
			foreach (var implementation in implementations)
			{
				implementation.DeInit();
			}
			base.OnDestroy();
		}

		private void RememberReward(PlayerReward reward)
		{
			rewards.Add(reward);
		}

		/// <summary>The full edition and the premium upgrade show no ads.</summary>
		private static bool IsAdFree()
		{
			var application = SingletonInitializationBehaviour<BridgeConstructorApplication>.instance;
			var profile = FindObjectOfType<Profile>();
			return application == null || application.isFullVersion || (profile != null && profile.isFreeVersionWithPremiumUpgrade);
		}

		public static void ShowBanner()
		{
			if (DoesInstanceExist() && !IsAdFree())
			{
				foreach (var implementation in Instance.implementations)
				{
					implementation.ShowBanner();
				}
			}
		}

		public static void HideBanner()
		{
			if (DoesInstanceExist())
			{
				foreach (var implementation in Instance.implementations)
				{
					implementation.HideBanner();
				}
			}
		}

		public static void ShowFullscreenAd(AdLocation location)
		{
			ShowFullscreenAd(location.ToString());
		}

		/// <summary>A promotion is the fullscreen ad of the location's promotion placement.</summary>
		public static void ShowPromotion(AdLocation location)
		{
			ShowFullscreenAd("Promotion" + location);
		}

		/// <summary>
		/// Asks the implementations that have an ad cached first; when the one asked has no ad, the next is asked.
		/// </summary>
		private static void ShowFullscreenAd(string locationID)
		{
			if (!DoesInstanceExist() || IsAdFree())
			{
				return;
			}
			Debug.Log("Fullscreen ad requested at " + locationID);
			var provider = Instance;
			provider.fullscreenLocationID = locationID;
			provider.fullscreenFallbacks.Clear();
			foreach (var implementation in provider.implementations
				.Where(i => i.GetSupportedFeatures().supportsFullscreenAds)
				.OrderBy(i => i.HasCachedFullscreenAd(locationID) ? 0 : 1))
			{
				provider.fullscreenFallbacks.Enqueue(implementation);
			}
			provider.ShowNextFullscreenAd();
		}

		private void ShowNextFullscreenAd()
		{
			if (fullscreenFallbacks.Count > 0)
			{
				fullscreenFallbacks.Dequeue().ShowFullscreenAd(fullscreenLocationID);
			}
		}

		internal static void OnFullscreenAdNotAvailable()
		{
			if (DoesInstanceExist())
			{
				Instance.ShowNextFullscreenAd();
			}
		}

		public static bool IsOfferwallAvailable()
		{
			return DoesInstanceExist() && Instance.implementations.Any(i => i.GetSupportedFeatures().supportsOfferwall && i.IsOfferwallAvailable());
		}

		public static void ShowOfferwall()
		{
			if (DoesInstanceExist())
			{
				var implementation = Instance.implementations.FirstOrDefault(i => i.GetSupportedFeatures().supportsOfferwall && i.IsOfferwallAvailable());
				if (implementation != null)
				{
					implementation.ShowOfferwall();
				}
			}
		}

		/// <summary>Asks the offer walls for the rewards granted since they last reported.</summary>
		public static void FirePendingOfferwallEvents()
		{
			if (DoesInstanceExist())
			{
				foreach (var implementation in Instance.implementations.Where(i => i.GetSupportedFeatures().supportsOfferwall))
				{
					implementation.FirePendingOfferwallEvents();
				}
			}
		}

		/// <summary>The more-apps ad of an implementation that has one, else the developer's page in the store.</summary>
		public static void ShowMoreApps()
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			var implementation = Instance.implementations.FirstOrDefault(i => i.HasCachedMoreApps());
			if (implementation != null)
			{
				implementation.ShowMoreApps();
			}
			else if (!string.IsNullOrEmpty(Instance.moreAppsUrl))
			{
				Application.OpenURL(Instance.moreAppsUrl);
			}
		}
	}
}
