/*
 * Sends analytics events through a Tracker built from the enabled tracker implementations on this
 * GameObject. AwakeEx resolves its services, wires cheat detection to the static
 * Tracker.isTracking switch, initializes each implementation, builds the tracker, then sends app
 * info and, on a first launch, a first-launch event. The public Track methods are for gameplay and
 * purchase code, and they need AwakeEx to have built the tracker. Most events carry the same
 * context parameters: unlock items collected, global score and the calendar week stored at first
 * launch.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using TordeRel.Tracker;

public class StuntsTracker : TordeRel.InitializationBehaviour
{
	#region Fields

	[SerializeField] bool TrackInEditor;

	Tracker tracker;

	BridgeConstructorApplication application;
	Profile profile;
	Levels levels;
	CheatingObserver cheatingObserver;

	/// <summary>
	/// Persisted preferences: whether a first launch was already tracked, and the calendar week of
	/// that launch.
	/// </summary>
	TordeRel.PlayerPreferences.Bool appAlreadyStarted;
	TordeRel.PlayerPreferences.String firstLaunchCalendarWeek;

	#endregion

	#region Properties

	/// <summary>
	/// Returns true unconditionally, so GetImplementations never takes its empty branch.
	/// </summary>
	protected bool IsTracking
	{
		get
		{
			return true;
		}
	}

	#endregion

	#region Protected Methods

	protected override System.Collections.IEnumerable AwakeEx()
	{
		this.appAlreadyStarted = new TordeRel.PlayerPreferences.Bool("AppAlreadyStarted",false);
		this.firstLaunchCalendarWeek = new TordeRel.PlayerPreferences.String("FirstLaunchCalendarWeek",string.Empty);

		yield return TordeRel.InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService<BridgeConstructorApplication>(out this.application),
			this.GetService<Profile>(out this.profile),
			this.GetService<Levels>(out this.levels),
			this.GetService<CheatingObserver>(out this.cheatingObserver)
		);
		// Subscribing before the current value is applied means no change between the two steps is
		// lost.
		this.cheatingObserver.IsCheaterChanged += this.OnIsCheaterChanged;
		// The stored flag comes back without its event, so it is applied here.
		this.OnIsCheaterChanged(this.cheatingObserver.IsCheater);

		bool isCampaignInfoCallbackSet = false;

		// True only until TrackFirstLaunchInfo has stored appAlreadyStarted, so the first-launch
		// event is sent once per install.
		bool trackFirstLaunchInfo = !this.appAlreadyStarted.value;

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			TordeRel.LogHook.AddExcludeFilter("An invalid object handle was used.",true);
		}

		var implementations = this.GetImplementations();
		foreach(var current in implementations)
		{
			TrackerImplementationFeatures features = current.GetImplementationFeatures();

			// Only the first implementation that supports campaign info callbacks gets the
			// callback, so the first-launch event is sent by at most one path.
			if(trackFirstLaunchInfo && !isCampaignInfoCallbackSet && features.supportsCampaignInfoCallback)
			{
				isCampaignInfoCallbackSet = true;
				current.RegisterCampaignInfoCallback(this.CampaignInfoCallback);
			}

			Debug.Log("Initialize " + current);
			
			// Every implementation is initialized with the tracking version before the Tracker
			// wrapping them is created.
			current.Initialize(this.application.trackingVersion);
		}

		this.tracker = new Tracker(implementations);

		// General app info is sent on every launch, before the possible first-launch event.
		this.TrackGeneralInfos();

		// Without any campaign-capable implementation, the first-launch event is sent right away;
		// otherwise CampaignInfoCallback sends it.
		if(trackFirstLaunchInfo && !isCampaignInfoCallbackSet) // no campaign info available, track without campaign name
		{
			this.TrackFirstLaunchInfo("unknown");
		}
	}

	#endregion

	#region Private Methods

	void OnIsCheaterChanged(bool isCheater)
	{
		// Sets a static flag, so it affects every Tracker, not just this component's.
		Tracker.isTracking = !isCheater; // don't track users who try to cheat
	}

	private ITrackerImplementation[] GetImplementations()
	{
		if(!this.IsTracking)
		{
			return new ITrackerImplementation[0];
		}

		// Only enabled MonoBehaviours on this GameObject that implement ITrackerImplementation
		// count; disabled ones are skipped.
		return this.GetComponents<MonoBehaviour>().Where(x=>x.enabled).OfType<ITrackerImplementation>().ToArray();
	}

	/// <summary>
	/// A null info or an empty campaign name both fall back to "unknown".
	/// </summary>
	void CampaignInfoCallback(CampaignInfo info)
	{
		if(info != null && !string.IsNullOrEmpty(info.campaignName))
		{
			this.TrackFirstLaunchInfo(info.campaignName);
		}
		else
		{
			this.TrackFirstLaunchInfo("unknown");
		}
	}

	void TrackFirstLaunchInfo(string campaignName)
	{
		// Marked first so the event is never sent again on later launches, even if the rest of
		// this method fails.
		this.appAlreadyStarted.value = true;

		var parameters = new Dictionary<string, string>();

		parameters.Add("version", this.application.applicationVersion);

		string calendarWeekString = CalendarWeek.GetCalendarWeekString();
		// Stored so later events can report the week of first launch as calendarWeek.
		this.firstLaunchCalendarWeek.value = calendarWeekString;

		Debug.Log("calendarWeekString: "+calendarWeekString);
		parameters.Add("calendarWeek", calendarWeekString);

		parameters.Add("campaignName", campaignName);

		this.tracker.TrackEvent("FirstAppLaunch",parameters);
	}

	private void TrackGeneralInfos()
	{
		// Runs outside the editor always, and in the editor only when TrackInEditor is set.
		if(!Application.isEditor || this.TrackInEditor)
		{
			var parameters = new Dictionary<string, string>();

			parameters.Add("version", this.application.applicationVersion);
			parameters.Add("trackerVersion", this.application.trackingVersion);
			parameters.Add("systemLanguage", Application.systemLanguage.ToString());
			parameters.Add("packageInstaller",TordeRel.AndroidHelper.GetPackageInstaller());

			this.tracker.TrackEvent("AppInfo",parameters);
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// The real-money revenue event is sent only for positive revenue with a non-empty currency
	/// code; the BuyCoinPackage event is always sent. Purchase count and total coins go through
	/// DiscreteLogarithmicDistributionRange instead of as raw numbers.
	/// </summary>
	public void TrackCoinPackagePurchase(CoinPackageConfiguration coinPackage, float netRevenue)
	{
		string currencyCode = coinPackage.cost.currencyCode;
		int coinAmount = coinPackage.coins;
		if(netRevenue > 0.0f && !string.IsNullOrEmpty(currencyCode))
		{
			this.tracker.TrackPurchaseVirtualCurrencyForRealMoney(coinAmount,"Coins",netRevenue,currencyCode);
		}
		var parameters = new Dictionary<string,string>();
		parameters.Add("id",coinPackage.id);
		parameters.Add("keys",this.levels.collectedUnlockItems.ToString());
		parameters.Add("score",this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		parameters.Add("purchaseCount",Tracker.DiscreteLogarithmicDistributionRange(this.profile.coinPackagesPurchased,50,20));
		parameters.Add("totalAmount",Tracker.DiscreteLogarithmicDistributionRange(Mathf.RoundToInt(this.profile.coinsPurchased),10000,30));
		this.tracker.TrackEvent("BuyCoinPackage",parameters);
	}

	/// <summary>
	/// Offerwall coins are valued at 100 coins per USD, so 250 coins report 2.5 USD; zero coins
	/// skip the revenue event but still send OfferwallCoins.
	/// </summary>
	public void TrackOfferwallCoinsGained(int coins)
	{
		string currencyCode = "USD";
		float usd = coins / 100.0f;
		if(usd > 0.0f && !string.IsNullOrEmpty(currencyCode))
		{
			this.tracker.TrackPurchaseVirtualCurrencyForRealMoney(coins,"Coins",usd,currencyCode);
		}
		var parameters = new Dictionary<string,string>();
		parameters.Add("coins",Tracker.DiscreteLogarithmicDistributionRange(coins,1000,20));
		parameters.Add("keys",this.levels.collectedUnlockItems.ToString());
		parameters.Add("score",this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		parameters.Add("offerwallReceivedCount",Tracker.DiscreteLogarithmicDistributionRange(this.profile.offerwallReceivedCount,50,20));
		parameters.Add("totalCoins",Tracker.DiscreteLogarithmicDistributionRange(this.profile.totalOfferwallCoins,10000,30));
		this.tracker.TrackEvent("OfferwallCoins",parameters);
	}

	/// <summary>
	/// Like the coin purchase, revenue is sent only when positive with a currency code, and the
	/// BuyNonConsumable event always follows.
	/// </summary>
	public void TrackNonConsumablePurchase(NonConsumableConfiguration nonConsumable, float netRevenue)
	{
		string currencyCode = nonConsumable.cost.currencyCode;
		if(netRevenue > 0.0f && !string.IsNullOrEmpty(currencyCode))
		{
			this.tracker.TrackPurchaseVirtualGoodForRealMoney(nonConsumable.id,netRevenue,currencyCode);
		}
		var parameters = new Dictionary<string,string>();
		parameters.Add("id",nonConsumable.id);
		parameters.Add("keys",this.levels.collectedUnlockItems.ToString());
		parameters.Add("score",this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("BuyNonConsumable",parameters);
	}

	/// <summary>
	/// This and the level methods below send the level id plus the shared keys, score and
	/// calendarWeek parameters, differing only in event name.
	/// </summary>
	public void TrackLevelUnlocked(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("LevelUnlocked",parameters);
	}

	public void TrackLevelEntered(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("LevelEntered",parameters);
	}

	/// <summary>
	/// Sent for each drive attempt on the given level.
	/// </summary>
	public void TrackDriveAttempt(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("DriveAttempted",parameters);
	}

	public void TrackLevelSucceeded(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("LevelSucceeded",parameters);
	}

	/// <summary>
	/// Sent when a replay of the level is saved.
	/// </summary>
	public void TrackReplaySaved(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("ReplaySaved",parameters);
	}

	public void TrackReplayWatched(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("ReplayWatched",parameters);
	}

	/// <summary>
	/// Sent when the share button is clicked for the level.
	/// </summary>
	public void TrackShareButtonClicked(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("ShareButtonClicked",parameters);
	}

	/// <summary>
	/// Sent when a video upload for the level completes.
	/// </summary>
	public void TrackVideoUploadCompleted(Level level)
	{
		var parameters = new Dictionary<string, string>();
		parameters.Add("id", level.configuration.id);
		parameters.Add("keys", this.levels.collectedUnlockItems.ToString());
		parameters.Add("score", this.levels.globalScore.ToString());
		parameters.Add("calendarWeek",this.firstLaunchCalendarWeek.value);
		this.tracker.TrackEvent("VideoUploadCompleted",parameters);
	}

	#endregion
}
