/*
 * Tests the services reached from the menus and levels: ads, the offer wall, sign-in to the gamers
 * network, analytics, video sharing, rating and store links. Each test starts the game, for a
 * given platform or for the full edition where needed, then drives the UI by path and reads
 * counters and flags on the service objects. Analytics events are read from GA_Queue through
 * TrackedEvents, which keeps only entries that carry an event id. Counts from the shared ad agent
 * are compared against a reading taken at the start of each test, not against zero.
 */
using System.Linq;
using TordeRel;
using TordeRel.VideoSharing;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
	const string services = "MainMenuGUI/Services/";
	const string hud = "LevelGUI/Hud/Content/";

	[Fact]
	public void FreeEditionShowsTheBannerAndInterstitialsAtLevelStartDriveToBuildAndLevelFinish()
	{
		Play.Start();
		Supersonic ads = Supersonic.Agent;
		// The ad agent is reached through a static member, so counts are measured from this
		// reading.
		int shown = ads.interstitialsShown;
		var banner = Play.The<AdProviderImplementation_AdMob_Android_FREE>();
		Play.Open("LevelSelection");
		// Three seconds on level selection let the banner come up.
		Host.RunSeconds(3f);
		Assert.True(banner.isBannerShown);

		Play.StartSelectedLevel();
		Assert.False(banner.isBannerShown);
		// Starting a level hides the banner and shows one interstitial.
		Assert.Equal(shown + 1, ads.interstitialsShown);
		DriveTests.BuildRoad();
		Play.Click(hud + "Drive");
		Play.Click(hud + "Building/Build");
		// Going from Drive back to Build shows a second one.
		Assert.Equal(shown + 2, ads.interstitialsShown);
		Play.Click(hud + "Drive");
		DriveTests.ToTheFinish();
		Play.Click("LevelGUI/LevelFinishWindow/Content/Next");
		// The level's finish ad, then the main menu's promotion.
		Assert.Equal(shown + 4, ads.interstitialsShown);
		// The log names the finish placement of the request.
		Assert.Contains(Play.log, line => line.EndsWith("Fullscreen ad requested at LevelFinished"));
	}

	[Fact]
	public void OnIosTheBannerComesFromAdMobsIosBuildAndStoreKitSitsBesideTheStore()
	{
		Play.Start(RuntimePlatform.IPhonePlayer);
		Play.Open("LevelSelection");
		Host.RunSeconds(3f);

		// On iPhone the Android banner provider is not created at all.
		Assert.Null(Play.The<AdProviderImplementation_AdMob_Android_FREE>());
		Assert.True(Play.The<AdProviderImplementation_AdMob_iOS_FREE>().isBannerShown);
		Assert.NotNull(Play.At("GameRoot/InAppStore").GetComponent<Prime31.StoreKitEventListener>());
	}

	[Fact]
	public void FullEditionAndPremiumUpgradeShowNoAds()
	{
		// The full edition shows no interstitial at level start or on the switch back to Build.
		Play.Start(fullEdition: true);
		int shown = Supersonic.Agent.interstitialsShown;
		Play.StartSelectedLevel();
		Play.Click(hud + "Drive");
		Play.Click(hud + "Building/Build");
		Assert.Equal(shown, Supersonic.Agent.interstitialsShown);

		Play.Start();
		// The upgrade flag is set after start, and still the banner and the level start ad stay
		// off.
		Play.The<Profile>().isFreeVersionWithPremiumUpgrade = true;
		shown = Supersonic.Agent.interstitialsShown;
		Play.Open("LevelSelection");
		Host.RunSeconds(3f);
		Assert.False(Play.The<AdProviderImplementation_AdMob_Android_FREE>().isBannerShown);
		Play.StartSelectedLevel();
		Assert.Equal(shown, Supersonic.Agent.interstitialsShown);
	}

	[Fact]
	public void OfferwallCoinsAreAddedToTheProfileAndShownInAWindowOnce()
	{
		string save = Play.Start();
		Profile profile = Play.The<Profile>();
		int coins = profile.coins;
		Play.Click(services + "Offerwall/Shown/Open");
		Assert.Equal(1, Supersonic.Agent.offerwallsShown);

		// Granted credits reach the profile only once the pending events are fired and a second
		// passes.
		Supersonic.Agent.AddOfferwallCredits(150);
		Play.Click(services + "FirePendingOfferwallEvents");
		Host.RunSeconds(1f);
		Assert.Equal(coins + 150, profile.coins);
		Assert.Equal(150, profile.totalOfferwallCoins);

		Play.Open("LevelPackageSelection");
		Assert.True(Play.The<LayerManager>().IsSet("Windows", "OfferwallReceivedCoinsWindow"));
		Assert.Equal("You received 150 coins from the offer wall.", Play.TextAt("MainMenuGUI/OfferwallReceivedCoinsWindow/Content/Coins"));
		Play.Click("MainMenuGUI/OfferwallReceivedCoinsWindow/Content/Confirm");
		// Confirming clears the Windows layer and resets receivedCoins to 0, so the window is
		// shown only once.
		Assert.True(Play.The<LayerManager>().IsSet("Windows", ""));
		Assert.Equal(0, Play.The<Offerwall>().receivedCoins);

		// A reward whose running total is not above the credited one adds nothing.
		TordeRel.AdProvider.AdProvider.OnRewardPlayer(new PlayerReward("credits", 50, 150));
		Host.RunSeconds(1f);
		Assert.Equal(coins + 150, profile.coins);

		// Credits granted but not fetched before the program ends are fetched in the next run, adding to the running total kept.
		Supersonic.Agent.AddOfferwallCredits(50);
		Play.Restart(save);
		Play.Click(services + "FirePendingOfferwallEvents");
		Host.RunSeconds(1f);
		// The next run fetches the 50 credits left over, so coins rise by 200 in all and the total
		// kept is 200.
		Assert.Equal(coins + 200, Play.The<Profile>().coins);
		Assert.Equal(200, Play.The<Profile>().totalOfferwallCoins);
	}

	[Fact]
	public void SignInIsKeptForTheNextStartUntilSignOut()
	{
		string save = Play.Start();
		Assert.False(Play.Shows(services + "LoggedIn"));
		Play.Click(services + "GamersNetworkLogIn");
		Assert.True(Play.Shows(services + "LoggedIn"));

		var network = Play.The<GamersNetworkImplementation_PGSAndroid>();
		Play.Click(services + "Achievements");
		Assert.Equal("Achievements", network.shownView);
		Play.Click(services + "Leaderboards");
		Assert.Equal("Leaderboard all", network.shownView);
		Play.The<Levels>().levels[0].score = 17890;
		Host.RunFrame();
		// The global score is sent to the leaderboard through AdjustScore, not as the raw 17890.
		Assert.Equal(Leaderboards.AdjustScore(17890), network.leaderboardScores["globalscore"]);

		Play.Restart(save);
		// Two frames after the restart let the kept sign-in show again.
		Host.RunFrames(2);
		Assert.True(Play.Shows(services + "LoggedIn"));
		Play.Click(services + "LoggedIn/Shown/LogOut");
		Assert.False(Play.Shows(services + "LoggedIn"));

		Play.Restart(save);
		Host.RunFrames(2);
		// After signing out, the next start shows the signed-out state.
		Assert.False(Play.Shows(services + "LoggedIn"));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, true, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, false, true)]
	public void GamersNetworkEntriesShowOnTheirPlatform(RuntimePlatform platform, bool android, bool ios)
	{
		Play.Start(platform);

		Assert.Equal(android, Play.Shows(services + "Android"));
		Assert.Equal(ios, Play.Shows(services + "Ios"));
	}

	[Fact]
	public void AnalyticsEventsReachTheTrackerOnceForTheFirstLaunchAndNotForACheater()
	{
		// Tracking is a static flag, so it is switched on and the queue cleared before the first
		// start.
		TordeRel.Tracker.Tracker.isTracking = true;
		GA_Queue.items.Clear();
		string save = Play.Start();
		Play.StartSelectedLevel();
		Assert.Contains(TrackedEvents(), e => e.StartsWith("FirstAppLaunch"));
		Assert.Contains(TrackedEvents(), e => e.StartsWith("LevelEntered"));

		GA_Queue.items.Clear();
		Play.Restart(save);
		Assert.Contains(TrackedEvents(), e => e.StartsWith("AppInfo"));
		Assert.DoesNotContain(TrackedEvents(), e => e.StartsWith("FirstAppLaunch"));

		// The finally block turns tracking back on for other tests whatever the outcome here.
		try
		{
			// Flagged as a cheater, starting a level queues no event at all.
			Play.The<CheatingObserver>().IsCheater = true;
			GA_Queue.items.Clear();
			Play.StartSelectedLevel();
			Assert.Empty(TrackedEvents());

			// A new run of the program starts with tracking on, until the stored flag is applied.
			TordeRel.Tracker.Tracker.isTracking = true;
			Play.Restart(save);
			// After the restart with the stored cheater flag nothing is queued, and clearing the
			// flag lets LevelEntered through again.
			Assert.Empty(TrackedEvents());
			Play.The<CheatingObserver>().IsCheater = false;
			Play.StartSelectedLevel();
			Assert.Contains(TrackedEvents(), e => e.StartsWith("LevelEntered"));
		}
		finally
		{
			TordeRel.Tracker.Tracker.isTracking = true;
		}
	}

	static string[] TrackedEvents()
	{
		// Entries without an event_id are dropped, so only named events are compared.
		return GA_Queue.items.Select(e => (string)e.Value["event_id"]).Where(e => e != null).ToArray();
	}

	[Fact]
	public void VideoButtonsOptionAndTheLevelsSharerWork()
	{
		Play.Start();
		int shown = Everyplay.timesShown;
		Play.Click(services + "Everyplay");
		Assert.Equal(shown + 1, Everyplay.timesShown);

		Play.Open("Options");
		Toggle toggle = Play.At("MainMenuGUI/Options/Content/AutomaticVideoRecording").GetComponent<Toggle>();
		bool wasOn = toggle.isOn;
		// The toggle is clicked through a pointer event, and a frame lets the option and the
		// Recording panel follow.
		toggle.OnPointerClick(new PointerEventData(EventSystem.current));
		Host.RunFrame();
		Assert.Equal(!wasOn, Play.The<Options>().isAutomaticVideoRecordingEnabled.value);
		Assert.Equal(!wasOn, Play.Shows("MainMenuGUI/Options/Content/Recording"));
	}

	[Fact]
	public void WithAutomaticRecordingOnADriveIsRecordedPausedWithTheGameStoppedAtTheFinishAndShared()
	{
		Play.Start(RuntimePlatform.Android);
		Play.StartSelectedLevel();
		IVideoSharer sharer = Play.The<VideoSharer>();
		Play.Click(hud + "Drive");
		Host.RunFrames(2);
		// With automatic recording off, a drive leaves the sharer stopped.
		Assert.True(sharer.isStopped);
		Play.Click("LevelGUI/Hud/Content/Exit");
		// The option as set in an earlier run.
		Play.The<Options>().isAutomaticVideoRecordingEnabled.value = true;
		Play.StartSelectedLevel();
		DriveTests.BuildRoad();
		sharer = Play.The<VideoSharer>();
		Assert.True(sharer.isSupportedPlatform);
		IVideoSharer everyplay = Play.The<EveryplayVideoSharer>();
		// On Android the level's VideoSharer supports the platform while the other sharer does
		// not.
		Assert.False(everyplay.isSupportedPlatform);

		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunFrames(2);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.True(sharer.isRecording);
		Play.Click(hud + "Constructions");
		// Opening the constructions browser during a drive pauses recording, and Back resumes it.
		Assert.True(sharer.isPaused);
		Play.Click("LevelGUI/ConstructionBrowser/Content/Back");
		Assert.True(sharer.isRecording);
		DriveTests.ToTheFinish();
		Host.RunSeconds(4f);
		// Four seconds after the finish the recording is stopped and kept for sharing.
		Assert.True(sharer.isStopped && sharer.hasRecording);

		GA_Queue.items.Clear();
		Play.Click("LevelGUI/LevelFinishWindow/Content/Video/Shown/Share");
		GUI.Click("Share");
		Host.RunFrames(1);
		// Event ids are cut at the first colon and duplicates removed, leaving the click and the
		// upload in that order.
		Assert.Equal(new[] { "ShareButtonClicked", "VideoUploadCompleted" }, TrackedEvents().Select(e => e.Split(':')[0]).Distinct());
	}

	[Fact]
	public void RatingPromptsAtItsLevelAndRateAndMoreGamesOpenTheStore()
	{
		Play.Start();
		Play.Click(services + "MoreGames");
		Assert.Equal("market://search?q=pub:Publisher", Application.openedURL);

		Play.StartSelectedLevel();
		Assert.False(Play.The<LayerManager>().IsSet("Windows", "RatingWindow"));
		Play.Click("LevelGUI/Hud/Content/Exit");
		Play.The<Levels>().levelPackages[1].Unlock();
		Play.StartLevel("Level04");
		// The first level did not prompt for a rating, while Level04 does once its package is
		// unlocked.
		Assert.True(Play.The<LayerManager>().IsSet("Windows", "RatingWindow"));
		Play.Click("LevelGUI/RatingWindow/Content/Rate");
		Assert.Equal("market://details?id=game.free", Application.openedURL);
	}
}
