using System;
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.Tracker;
using TordeRel.VideoSharing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene objects of the ads, the offer wall, the gamers network, analytics, video sharing and rating.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The persistent services: ads with the banner (AdMob's iOS build on iOS, its Android build elsewhere) and the offer
	/// wall, analytics, the gamers network with its leaderboard and the store link.
	/// </summary>
	private static void Services(GameObject root)
	{
		Type banner = PlatformHelper.GetPlatform(Application.platform) == PlatformHelper.Platform.Ios
			? typeof(AdProviderImplementation_AdMob_iOS_FREE) : typeof(AdProviderImplementation_AdMob_Android_FREE);
		GameObject ads = Make.Object("AdProvider", root.transform, typeof(AdProvider), banner,
			typeof(AdProviderImplementation_Supersonic), typeof(AdProviderImplementation_Ogury));
		Make.Set(ads.GetComponent<AdProvider>(), "moreAppsUrl", "market://search?q=pub:Publisher");
		var supersonic = ads.GetComponent<AdProviderImplementation_Supersonic>();
		supersonic.appKey = "app-key";
		supersonic.useOfferwall = true;
		supersonic.useInterstitials = true;
		root.AddComponent<AdBannerEnabler>();
		Make.Object("Offerwall", root.transform, typeof(Offerwall));
		Make.Object("Leaderboards", root.transform, typeof(Leaderboards));

		var analytics = root.AddComponent<GameAnalyticsTrackerImplementation>();
		analytics.gameKey = "game-key";
		analytics.secretKey = "secret-key";

		var gamersNetwork = Make.Object("GamersNetwork", root.transform, typeof(GamersNetworkInstantiator)).GetComponent<GamersNetworkInstantiator>();
		gamersNetwork.gamersNetworkPrefab_FREE = GamersNetworkPrefab("GamersNetwork_FREE");
		gamersNetwork.gamersNetworkPrefab_FULL = GamersNetworkPrefab("GamersNetwork_FULL");

		var appStoreLink = Make.Object("AppStoreLink", root.transform, typeof(AppStoreLinkInstantiator)).GetComponent<AppStoreLinkInstantiator>();
		appStoreLink.appStoreLinkPrefab_FREE = AppStoreLinkPrefab("AppStoreLink_FREE", "market://details?id=game.free");
		appStoreLink.appStoreLinkPrefab_FULL = AppStoreLinkPrefab("AppStoreLink_FULL", "market://details?id=game.full");
	}

	/// <summary>The initializer rides on the network's object, so it hears the player sign in and out.</summary>
	private static GameObject GamersNetworkPrefab(string name)
	{
		return Make.Prefab(name, null, typeof(BridgeConstructorGamersNetwork), typeof(GamersNetworkImplementation_PGSAndroid),
			typeof(GamersNetworkImplementation_GameCircle), typeof(GamersNetworkInitializer));
	}

	private static GameObject AppStoreLinkPrefab(string name, string reviewUrl)
	{
		return Make.Prefab(name, link => link.GetComponent<AppStoreLink>().reviewUrls = new[] { reviewUrl }, typeof(AppStoreLink));
	}

	/// <summary>The main menu's service buttons, the level selection's banner, the offer wall's notice and the video recording option.</summary>
	private static void MainMenuServices(GameObject root, Transform gui)
	{
		root.AddComponent<OfferwallReceivedCoinsWindowLayerSetter>();
		gui.Find("LevelSelection/Content").gameObject.AddComponent<AdBanner>();
		Make.Set(root.AddComponent<ShowFullScreenAdAtStart>(), "isPromo", true);

		Transform services = Make.Object("Services", gui).transform;
		foreach (Type button in new[] { typeof(AchievementsButton), typeof(LeaderboardsButton), typeof(GamersNetworkLogInButton),
			typeof(MoreGamesButton), typeof(RateButton), typeof(EveryplayButton), typeof(FirePendingOfferwallEventsButton) })
		{
			Make.Object(button.Name.Replace("Button", ""), services, typeof(UnityEngine.UI.Button), button);
		}
		Transform loggedIn = Shown(services, "LoggedIn", typeof(IsGamersNetworkLoggedInVisibility)).transform.GetChild(0);
		Make.Object("LogOut", loggedIn, typeof(UnityEngine.UI.Button), typeof(GamersNetworkLogOutButton));
		Shown(services, "Android", typeof(IsAndroidGamersNetworkVisibility));
		Shown(services, "Ios", typeof(IsIosGamersNetworkVisibility));
		Transform offerwall = Shown(services, "Offerwall", typeof(HasOfferwallVisibility)).transform.GetChild(0);
		Make.Object("Open", offerwall, typeof(UnityEngine.UI.Button), typeof(CanvasGroup), typeof(HasOfferwallInteractability), typeof(OfferwallButton));

		Transform window = Screen(gui, "OfferwallReceivedCoinsWindow", "Windows");
		TokenText(window, "Coins", typeof(OfferwallReceivedCoinsText), "LC_Offerwall_ReceivedCoins", "{coins}");
		// The coins are confirmed before the window closes, or the closing would open it again.
		LayerButton(window, "Confirm", "Windows", "", typeof(ConfirmOfferwallReceivedCoinsButton));

		Transform options = gui.Find("Options/Content");
		GameObject recording = Make.Object("AutomaticVideoRecording", options, typeof(Toggle), typeof(AutomaticVideoRecordingToggle));
		recording.GetComponent<Toggle>().onValueChanged.AddListener(isOn => recording.GetComponent<AutomaticVideoRecordingToggle>().OnValueChanged());
		Shown(options, "Recording", typeof(IsAutomaticVideoRecordingEnabledVisibility));
	}

	/// <summary>The level's ads, its video sharer with the recording of drives and the share button, and the rating prompt of the levels that ask for it.</summary>
	private static void LevelServices(GameObject root, Transform gui)
	{
		root.AddComponent<LevelStartInterstitialAd>();
		gui.Find("Hud/Content/Building/Build").gameObject.AddComponent<DriveToBuildModeInterstitialAdButton>();

		GameObject sharing = Make.Object("VideoSharer", root.transform, typeof(VideoSharer), typeof(PlatformVideoSharerSelector));
		Make.Set(sharing.GetComponent<PlatformVideoSharerSelector>(), "everyplayVideoSharer",
			Make.Object("Everyplay", sharing.transform, typeof(EveryplayVideoSharer)).GetComponent<EveryplayVideoSharer>());
		Make.Set(sharing.GetComponent<PlatformVideoSharerSelector>(), "dummyVideoSharer",
			Make.Object("Dummy", sharing.transform, typeof(DummyVideoSharer)).GetComponent<DummyVideoSharer>());
		// The finish screen's share button, shown while drives are recorded, is wired to the recording service as a scene file wires it.
		var video = root.AddComponent<VideoSharing>();
		Transform recorded = Shown(gui.Find("LevelFinishWindow/Content"), "Video", typeof(IsAutomaticVideoRecordingEnabledVisibility)).transform.GetChild(0);
		Make.Object("Share", recorded, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(video, "ShowSharingInterface");

		Make.Set(root.AddComponent<Rating>(), "occurrances", new[] { "Level04" });
		Transform rating = Screen(gui, "RatingWindow", "Windows");
		Make.Object("Rate", rating, typeof(UnityEngine.UI.Button), typeof(RateButton));
		LayerButton(rating, "Close", "Windows", "");
	}
}
