/*
 * Tests of the UI framework beneath the game: layer buttons switching screens, Escape acting as
 * back, visibility and grids bound to services, localized text, preferences kept across a restart,
 * the development-only cheat GUI, and the error logged for a missing service. Each test starts the
 * game through Play or resets Host, acts through clicks, key presses or direct model changes, then
 * runs frames so bindings update before asserting.
 */
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
	[Fact]
	public void LayerButtonSwitchesTheScreenThatLayerVisibilitiesShow()
	{
		Play.Start();
		Play.Open("LevelSelection");
		Assert.NotNull(GameObject.Find("MainMenuGUI/LevelSelection/Content"));
		Assert.Null(GameObject.Find("MainMenuGUI/LevelPackageSelection/Content"));

		// Back is a layer button; its target screen becomes set, and the old screen's Content is
		// gone.
		Play.Click("MainMenuGUI/LevelSelection/Content/Back");

		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelPackageSelection"));
		Assert.Null(GameObject.Find("MainMenuGUI/LevelSelection/Content"));
		Assert.NotNull(GameObject.Find("MainMenuGUI/LevelPackageSelection/Content"));
	}

	[Fact]
	public void EscapeClicksTheTopmostBackButtonOfEachScreen()
	{
		Play.Start();
		// The first level's stored bridge and replay are listed over the browsers' screens.
		Play.Stored(Play.The<Levels>().levels[0]);
		var layers = Play.The<LayerManager>();
		// Each pair is a screen and the screen Escape leads back to.
		foreach (string[] way in new[] { new[] { "LevelSelection", "LevelPackageSelection" }, new[] { "LevelPackageSelection", "Title" },
			new[] { "Options", "Title" }, new[] { "ReplaySavegameBrowser", "Title" } })
		{
			Play.Open(way[0]);
			Press(KeyCode.Escape);
			Assert.True(layers.IsSet("Screens", way[1]), way[0]);
		}
		// The shop opens over the title, and Escape returns to it.
		Play.Click("MainMenuGUI/OpenShop");
		Press(KeyCode.Escape);
		Assert.True(layers.IsSet("Screens", "Title"));

		Play.StartSelectedLevel();
		// In a level, Escape from either browser returns to the Hud.
		foreach (string browser in new[] { "Constructions", "Replays" })
		{
			Play.Click("LevelGUI/Hud/Content/" + browser);
			Press(KeyCode.Escape);
			Assert.True(Play.The<LayerManager>().IsSet("Screens", "Hud"), browser);
		}
	}

	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		// Held for two frames, then released, with half a second run so the screen change settles.
		Host.RunFrames(2);
		Input.SetKey(key, false);
		Host.RunSeconds(0.5f);
	}

	[Fact]
	public void VisibilityBoundToAServiceFollowsItsChanges()
	{
		Play.Start();
		Play.Open("LevelSelection");
		string levels = "MainMenuGUI/LevelSelection/Content/Levels/Content/";
		Assert.True(Play.Shows(levels + "Level01/Selected"));
		Assert.False(Play.Shows(levels + "Level02/Selected"));

		// The click moves the selection, and both Selected marks follow it.
		Play.Click(levels + "Level02");

		Assert.False(Play.Shows(levels + "Level01/Selected"));
		Assert.True(Play.Shows(levels + "Level02/Selected"));
		Assert.Equal("Level02", Play.The<Levels>().selectedLevel.configuration.id);
	}

	[Fact]
	public void GridBuildsOneBoundItemPerElementAndRebuildsOnChange()
	{
		Play.Start();
		Play.Open("ReplaySavegameBrowser");
		Transform grid = Play.At("MainMenuGUI/ReplaySavegameBrowser/Content/Levels").transform;
		Assert.Equal(0, grid.childCount);

		Levels levels = Play.The<Levels>();
		// Two savegames added directly; one frame lets the grid rebuild to two items bound in
		// level order.
		levels.levels[1].CreateReplaySavegame("run", 100, ScoringResult.LevelSolved);
		levels.levels[2].CreateReplaySavegame("run", 200, ScoringResult.LevelSolved);
		Host.RunFrame();

		Assert.Equal(2, grid.childCount);
		Assert.Equal(new[] { levels.levels[1], levels.levels[2] }, grid.Cast<Transform>().Select(item => item.GetComponent<LevelRootBinding>().Data));
		Assert.NotEqual("", grid.GetChild(0).Find("Name").GetComponent<Text>().text);
	}

	[Fact]
	public void LocalizedTextShowsTheTableTextWithItsTokenReplaced()
	{
		Play.Start();
		Play.Open("LevelPackageSelection");

		// The cost text has its token replaced by the price, and an unknown key comes back
		// unchanged.
		Assert.Equal("Unlock for 500 coins", Play.TextAt("MainMenuGUI/LevelPackageSelection/Content/Packages/Content/Campaign2/Locked/Shown/Coins/Shown/Cost"));
		Assert.Equal("Pickup truck", Play.The<Localizer>().Text("LC_Vehicle_PickupTruck"));
		Assert.Equal("LC_Missing", Play.The<Localizer>().Text("LC_Missing"));
	}

	[Fact]
	public void PreferencesKeepTheirValueAcrossARestart()
	{
		string save = Play.Start();
		Play.Open("Options");
		Play.Slide("MainMenuGUI/Options/Content/MusicVolume", 0.7f);

		// After restarting from the savegame, the slider value holds in the option and in the
		// music category's volume.
		Play.Restart(save);

		Assert.Equal(0.7f, Play.The<Options>().musicVolume.value);
		Assert.Equal(0.7f, Play.The<AudioController>().AudioCategories.First(c => c.Name == "Music").Volume);
	}

	[Fact]
	public void InADevelopmentBuildF1TogglesTheCheatGuiThatInvokesMarkedMembersLoadsStoredBridgesAndTSpawnsCrates()
	{
		// In a release build F1 opens nothing.
		string save = Play.Start();
		Press(KeyCode.F1);
		GUI.Click("PassNextLevel");
		Host.RunFrame();
		Assert.False(Play.The<Levels>().levels[0].isPassed);

		// Restarted as a development build, PassNextLevel passes only the first level.
		Play.Restart(save, developmentBuild: true);
		Levels levels = Play.The<Levels>();
		Press(KeyCode.F1);
		GUI.Click("PassNextLevel");
		Host.RunFrame();
		Assert.True(levels.levels[0].isPassed);
		Assert.False(levels.levels[1].isPassed);

		Play.StartSelectedLevel();
		// Default loads a stored bridge of one link, and T spawns one crate.
		GUI.Click("Default");
		Host.RunFrame();
		Assert.Single(Play.The<BridgeController>().GetStoredBridgeForSerialization().links);
		Press(KeyCode.T);
		Assert.Equal(1, Play.At("GameRoot/Crates").transform.childCount);

		// F1 again hides the cheat GUI, so the click passes nothing.
		Press(KeyCode.F1);
		GUI.Click("PassNextLevel");
		Host.RunFrame();
		Assert.False(levels.levels[1].isPassed);
	}

	[Fact]
	public void AMissingServiceIsLoggedAndItsUserNeverStarts()
	{
		// Host.Reset leaves a scene without a LayerManager, so activating the LayerButton and
		// running one frame logs an error naming both types.
		Host.Reset();
		Play.log.Clear();
		GameObject orphan = Make.Object("Orphan", null, typeof(Image), typeof(UnityEngine.UI.Button), typeof(LayerButton));
		orphan.SetActive(true);
		Host.RunFrame();

		Assert.Contains(Play.log, line => line.StartsWith("Error") && line.Contains("LayerManager") && line.Contains("LayerButton"));
		// Never initialised, so it never listens: a click reaches no missing layer manager.
		orphan.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}
}
