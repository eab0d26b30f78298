/*
 * Exercises the game's model and main menu end to end. Each test calls Play.Start, which loads the
 * configuration sheets and the profile and returns a save folder path. It then reaches objects
 * through Play.The, drives the UI by hierarchy path with Play.Open, Play.Click, Play.Shows and
 * Play.TextAt, and advances time with Host.RunFrame. Play.Restart with the returned folder starts
 * again from what that folder holds, which is how persistence is checked. The two path prefixes
 * below point at the package list and at the selected level's detail panel.
 */
using ProtoBuf.UnityDataTypes;
using System.IO;
using System.Linq;
using System.Text;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModelTests
{
	/// <summary>
	/// A package id such as Campaign1 is appended to this prefix, then a child path such as
	/// /Unlocked or /Locked/Shown/Buy/Button.
	/// </summary>
	const string packages = "MainMenuGUI/LevelPackageSelection/Content/Packages/Content/";
	const string details = "MainMenuGUI/LevelSelection/Content/Details/";

	[Fact]
	public void StartLoadsTheSheetsAndNumbersLevelsAndPackages()
	{
		Play.Start();
		Levels levels = Play.The<Levels>();

		// The sheets define exactly these two packages in this order, and the next line checks
		// that the package level counts add up to the flat level list.
		Assert.Equal(new[] { "Campaign1", "Campaign2" }, levels.levelPackages.Select(p => p.configuration.id));
		Assert.Equal(levels.levels.Count, levels.levelPackages.Sum(p => p.levels.Count));
		// Packages and levels are chained through next, so each first element points at the
		// second.
		Assert.Equal(levels.levelPackages[1], levels.levelPackages[0].next);
		Assert.Equal(levels.levels[1], levels.levels[0].next);
		// Indexes rise within a package, so the first level of Campaign1 sorts before its second.
		Assert.True(levels.levelPackages[0].levels[0].index < levels.levelPackages[0].levels[1].index);
		// The second level's materials keep the order of its sheet row: wood, then steel.
		Assert.Equal(new[] { BridgeLinkType.Wood, BridgeLinkType.Steel }, levels.levels[1].materials);
		Assert.Equal("PremiumUpgrade", Play.The<Configuration>().nonConsumableConfigurations.Single().id);
	}

	[Fact]
	public void SheetRowWithABadCellLogsAndTheRestLoads()
	{
		// A header and three data rows; the Coins cell of the middle row is not a number.
		byte[] sheet = Encoding.UTF8.GetBytes("Id,Cost,Coins\nSmall,99,1000\nBroken,99,lots\nLarge,499,7000\n");
		var rows = new System.Collections.Generic.List<CoinPackageConfiguration>();
		// Clearing the log first means the warning found below can only come from this read.
		Play.log.Clear();

		// ReadLines hands each parsed row to the callback, and the row with the bad cell still
		// reaches it.
		Configuration.ReadLines(sheet, csv => rows.Add(new CoinPackageConfiguration(csv)));

		Assert.Equal(new[] { "Small", "Broken", "Large" }, rows.Select(r => r.id));
		// The unreadable Coins value becomes 0 instead of dropping the row, and the neighbouring
		// rows keep 1000 and 7000.
		Assert.Equal(new[] { 1000, 0, 7000 }, rows.Select(r => r.coins));
		Assert.Contains(Play.log, line => line.StartsWith("Warning") && line.Contains("Coins"));
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		string save = Play.Start();
		Levels levels = Play.The<Levels>();
		Play.The<Profile>().coins = 250;
		levels.levels[0].isPassed = true;
		levels.levels[0].score = 1234;
		levels.levelPackages[1].Unlock();
		// One frame runs after the changes and before the restart.
		Host.RunFrame();

		Play.Restart(save);

		levels = Play.The<Levels>();
		Assert.Equal(250, Play.The<Profile>().coins);
		Assert.True(levels.levels[0].isPassed);
		Assert.Equal(1234, levels.levels[0].score);
		// The untouched second level is still unpassed, so only the values changed above came
		// back.
		Assert.False(levels.levels[1].isPassed);
		Assert.True(levels.levelPackages[1].isUnlocked);
		// The global score is derived from the levels, and here only one level has a score: 1234.
		Assert.Equal(1234, levels.globalScore);
	}

	[Fact]
	public void ACorruptProfileStartsEmptyAndAMissingReplayIsDropped()
	{
		string save = Play.Start();
		Level level = Play.The<Levels>().levels[0];
		ReplaySavegame kept = level.CreateReplaySavegame("kept", 10, ScoringResult.LevelSolved);
		ReplaySavegame lost = level.CreateReplaySavegame("lost", 20, ScoringResult.LevelFailed);
		var storage = Play.The<ReplaySavegameStorage>();
		// Both replays get data bytes, then the metadata listing both is written, and only after
		// that is one of them deleted.
		storage.WriteSavegame(kept, new byte[] { 1 });
		storage.WriteSavegame(lost, new byte[] { 2 });
		storage.WriteSavegameMetaData();
		// The metadata on disk still names lost, yet after the restart the level holds only kept,
		// so an entry whose data is gone is dropped on load.
		storage.DeleteSavegame(lost);

		Play.Restart(save);
		Assert.Equal(new[] { "kept" }, Play.The<Levels>().levels[0].replaySavegames.Select(r => r.name));

		// Five arbitrary bytes replace the profile, so the next start cannot read it, keeps going
		// with no replays and logs an error.
		File.WriteAllBytes(Path.Combine(save, "Profile.bytes"), new byte[] { 9, 9, 9, 9, 9 });
		Play.Restart(save);
		Assert.Empty(Play.The<Levels>().levels[0].replaySavegames);
		Assert.Contains(Play.log, line => line.StartsWith("Error"));
	}

	[Fact]
	public void BrowsingShowsPackagesLevelsAndTheSelectedLevelsDetails()
	{
		Play.Start();
		// The single scored level makes the global score text read 1234.
		Play.The<Levels>().levels[0].score = 1234;
		Play.Open("LevelPackageSelection");
		Assert.Equal("Global score: 1234", Play.TextAt("MainMenuGUI/LevelPackageSelection/Content/GlobalScore"));
		// At start Campaign1 shows its unlocked part and Campaign2 does not.
		Assert.True(Play.Shows(packages + "Campaign1/Unlocked"));
		Assert.False(Play.Shows(packages + "Campaign2/Unlocked"));
		Assert.NotEqual("", Play.TextAt(packages + "Campaign1/UnlockItems"));

		// A locked package has no Open object at all, so Find returns null instead of a hidden
		// object.
		Assert.Null(GameObject.Find(packages + "Campaign2/Unlocked/Shown/Open"));

		Play.The<Levels>().levelPackages[1].Unlock();
		// A frame runs so the list reflects the unlock before its Open button is clicked.
		Host.RunFrame();
		Play.Click(packages + "Campaign2/Unlocked/Shown/Open");
		// Opening a package switches the Screens layer to level selection and selects one of that
		// package's levels.
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelSelection"));

		Level level = Play.The<Levels>().selectedLevel;
		Assert.Equal("Campaign2", level.levelPackage.configuration.id);
		Assert.NotNull(GameObject.Find("MainMenuGUI/LevelSelection/Content/Levels/Content/" + level.configuration.id));
		Assert.Contains(level.configuration.budget.ToString(), Play.TextAt(details + "Budget"));
		Assert.Contains("Articulated dump truck", Play.TextAt(details + "Vehicle"));
		Assert.NotEqual("", Play.TextAt(details + "Name"));
		Assert.Contains("Score at least " + level.configuration.requiredScore, Play.TextAt(details + "Objectives"));
		// The Cable icon is shown exactly when the level's materials include cable.
		Assert.Equal(level.materials.Contains(BridgeLinkType.Cable), Play.Shows(details + "Materials/Cable"));
		Assert.True(Play.Shows(details + "Materials/Wood"));
	}

	[Fact]
	public void FreeEditionUnlocksAPackageWithEnoughCoinsOnlyAndOffersNoUnlockForAnUnlockedOne()
	{
		Play.Start();
		Levels levels = Play.The<Levels>();
		// Every level of the first package is marked passed, so the second package's unlock
		// depends only on its price.
		foreach (Level level in levels.levelPackages[0].levels)
		{
			level.isPassed = true;
		}
		// 100 coins is below the 500 coin price shown for Campaign2.
		Play.The<Profile>().coins = 100;
		Play.Open("LevelPackageSelection");
		// An unlocked package offers nothing; a locked one tells how it unlocks and its price.
		Assert.Equal(new[] { "Campaign 1", "0/3" }, UiTests.Texts(packages + "Campaign1"));
		// Texts returns the visible texts of an entry in order; the locked entry adds its unlock
		// hint and price.
		Assert.Equal(new[] { "Campaign 2", "0/2", "Unlock this campaign with coins.", "Unlock for 500 coins" }, UiTests.Texts(packages + "Campaign2"));
		Assert.Null(GameObject.Find(packages + "Campaign1/Locked/Shown/Buy/Button"));
		// Even with the first package finished, the free edition builds no Unlock button, only
		// Buy.
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Unlock/Button"));
		Assert.False(Play.Shows(packages + "Campaign2/Locked/Shown/Coins/Shown/Affordable"));

		// With too few coins the click changes neither the package nor the balance.
		Play.Click(packages + "Campaign2/Locked/Shown/Buy/Button");
		Assert.False(levels.levelPackages[1].isUnlocked);
		Assert.Equal(100, Play.The<Profile>().coins);

		// 600 coins covers the price, and a frame lets the Affordable marker appear.
		Play.The<Profile>().coins = 600;
		Host.RunFrame();
		Assert.True(Play.Shows(packages + "Campaign2/Locked/Shown/Coins/Shown/Affordable"));
		Play.Click(packages + "Campaign2/Locked/Shown/Buy/Button");
		Assert.True(levels.levelPackages[1].isUnlocked);
		// 600 minus the 500 price leaves 100.
		Assert.Equal(100, Play.The<Profile>().coins);
		// Once unlocked, the Buy button is gone and the Open button exists.
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Buy/Button"));
		Assert.NotNull(GameObject.Find(packages + "Campaign2/Unlocked/Shown/Open"));
	}

	[Fact]
	public void FullEditionUnlocksAPackageWithoutCoinsOnceThePreviousIsFinished()
	{
		// Full edition: neither button exists while the first package is unfinished, and no price
		// is shown.
		Play.Start(fullEdition: true);
		Levels levels = Play.The<Levels>();
		Play.Open("LevelPackageSelection");
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Unlock/Button"));
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Buy/Button"));
		Assert.False(Play.Shows(packages + "Campaign2/PreviousFinished"));
		// Coins unlock nothing here, so no price is told.
		Assert.Equal(new[] { "Campaign 2", "0/2", "Finish the previous campaign to unlock this one." }, UiTests.Texts(packages + "Campaign2"));

		foreach (Level level in levels.levelPackages[0].levels)
		{
			level.isPassed = true;
		}
		// Opening another screen and coming back lets the package list pick up the newly passed
		// levels.
		Play.Open("LevelSelection");
		Play.Open("LevelPackageSelection");
		Assert.True(Play.Shows(packages + "Campaign2/PreviousFinished"));
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Buy/Button"));
		// The full edition's Unlock button costs nothing, so the balance stays 0.
		Play.Click(packages + "Campaign2/Locked/Shown/Unlock/Button");

		Assert.True(levels.levelPackages[1].isUnlocked);
		Assert.Equal(0, Play.The<Profile>().coins);
		Assert.Null(GameObject.Find(packages + "Campaign2/Locked/Shown/Unlock/Button"));
		// Unlocking also records exactly one review address, the full edition's store page.
		Assert.Equal("market://details?id=game.full", Play.The<AppStoreLink>().reviewUrls.Single());
	}

	[Fact]
	public void StartingALevelEntersBuildAndEverySwitchFiresItsTransitions()
	{
		Play.Start();
		// Starting the selected level loads the first level's scene and enters Build.
		Play.StartSelectedLevel();

		Assert.Equal("Level01", Application.loadedLevelName);
		// No text lookup failed while the level came up.
		Assert.DoesNotContain(Play.log, line => line.Contains("No localized text"));
		var machine = Play.The<LevelStateMachine>();
		Assert.Equal(LevelState.Build, machine.state);
		Assert.True(Play.Shows("LevelGUI/Hud/Content/BuildControls"));
		// In Build the Build button cannot be clicked; in Drive it becomes interactable.
		Assert.False(Play.At("LevelGUI/Hud/Content/Building/Build").GetComponent<CanvasGroup>().interactable);
		int switches = 0;
		System.Action count = () => switches++;
		// Both directions share one counting action, so each switch either way adds one.
		machine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, count));
		machine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, count));

		Play.Click("LevelGUI/Hud/Content/Drive");
		Assert.Equal(LevelState.Drive, machine.state);
		Assert.True(Play.Shows("LevelGUI/Hud/Content/DriveControls"));
		Assert.False(Play.Shows("LevelGUI/Hud/Content/BuildControls"));
		Assert.True(Play.At("LevelGUI/Hud/Content/Building/Build").GetComponent<CanvasGroup>().interactable);
		Play.Click("LevelGUI/Hud/Content/Building/Build");
		Play.Click("LevelGUI/Hud/Content/Drive");

		// Drive, Build, Drive gives three switches.
		Assert.Equal(3, switches);
		// Remove takes the action itself; after it the Drive to Build switch no longer counts, so
		// the total stays 3.
		machine.Remove(count);
		Play.Click("LevelGUI/Hud/Content/Building/Build");
		Assert.Equal(3, switches);
	}

	[Fact]
	public void ALockedLevelCannotBeStartedAndAnUnlockedOneCan()
	{
		Play.Start();
		Play.The<Levels>().levelPackages[1].Unlock();
		Play.Open("LevelPackageSelection");
		Play.Click(packages + "Campaign2/Unlocked/Shown/Open");
		// A level of a locked range can still be selected and shown, but its detail panel has no
		// Start button.
		Play.Click("MainMenuGUI/LevelSelection/Content/Levels/Content/Level05");
		Assert.Equal("Level05", Play.The<Levels>().selectedLevel.configuration.id);
		Assert.Null(GameObject.Find(details + "Unlocked/Shown/Start"));

		// Level04 can be started once the second package is unlocked.
		Play.Click("MainMenuGUI/LevelSelection/Content/Levels/Content/Level04");
		Play.Click(details + "Unlocked/Shown/Start");
		Assert.Equal("Level04", Application.loadedLevelName);
	}

	[Fact]
	public void ADrivingOnlyLevelStartsInDriveOnItsReadyMadeRoad()
	{
		Play.Start();
		// Single requires exactly one level flagged as driving only.
		Level level = Play.The<Levels>().levels.Single(l => l.configuration.onlyDriving);
		Play.Reached(level.configuration.id);

		Play.StartLevel(level.configuration.id);
		// Three seconds let the vehicle come down onto the ready-made road before ground contact
		// is checked.
		Host.RunSeconds(3f);

		Assert.Equal(level.configuration.scene, Application.loadedLevelName);
		Assert.Equal(LevelState.Drive, Play.The<LevelStateMachine>().state);
		Assert.True(Play.The<Vehicle>().hasGroundContact);
	}

	[Fact]
	public void ALevelHoldsTheGreenStarsItRequiresAndTheTutorialStartsOnARoadLink()
	{
		Play.Start();
		Play.Reached("Level05");
		Play.StartLevel("Level05");
		// The level holds as many optional checkpoints as its configuration requires green stars.
		Assert.Equal(Play.The<Levels>().selectedLevel.configuration.requiredGreenStars, Play.The<Checkpoints>().GetCheckpoints().Count(c => c.isOptional));

		Play.Click("LevelGUI/Hud/Content/Exit");
		Play.Reached("Level02");
		Play.StartLevel("Level02");
		// Level02 starts with exactly one stored link, and that link is in track mode.
		Assert.Equal(BuildTrackMode.Track, Play.The<BridgeController>().GetStoredBridgeForSerialization().links.Single().isTrack);
	}

	[Fact]
	public void LeavingALevelAutosavesTheBridgeAndReturnsToItsScreen()
	{
		Play.Start();
		Play.StartSelectedLevel();
		var bridge = new BridgeSaveData();
		// One wood link between two fixed points is enough to recognise the bridge after the round
		// trip.
		bridge.links.Add(new BridgeLinkSaveData { linkType = BridgeLinkType.Wood, posFrom = (float2)new Vector2(-2f, 0f), posTo = (float2)new Vector2(-1.5f, 0f) });
		Play.The<BridgeController>().SetBridgeFromSaveData(bridge);

		// Exiting returns to the main menu on level selection, and the bridge comes back when the
		// level is started again.
		Play.Click("LevelGUI/Hud/Content/Exit");

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelSelection"));
		Play.Click(details + "Unlocked/Shown/Start");
		Assert.Equal(BridgeLinkType.Wood, Play.The<BridgeController>().GetStoredBridgeForSerialization().links.Single().linkType);
	}

	[Fact]
	public void ABridgeIsSavedUnderItsNameThenLoadedRenamedAndDeleted()
	{
		const string hud = "LevelGUI/Hud/Content/";
		const string browser = "LevelGUI/ConstructionBrowser/Content/";
		string save = Play.Start();
		Play.StartSelectedLevel();
		var bridgeController = Play.The<BridgeController>();
		// Steel is saved as Arch, then the live bridge is switched to wood so the load is seen to
		// change it.
		bridgeController.SetBridgeFromSaveData(Bridge(BridgeLinkType.Steel));
		Play.Click(hud + "Save");
		Play.At("LevelGUI/SaveConstruction/Content/Name").GetComponent<InputField>().text = "Arch";
		Play.Click("LevelGUI/SaveConstruction/Content/Save");
		bridgeController.SetBridgeFromSaveData(Bridge(BridgeLinkType.Wood));

		Play.Click(hud + "Constructions");
		// The first saved bridge is the grid item named Savegame 01.
		string item = browser + "Savegames/Grid/Savegame 01";
		Assert.Equal("Arch", Play.TextAt(item + "/Name"));
		Assert.False(Play.Shows(browser + "NoFiles"));
		Play.Click(item);
		Assert.True(Play.Shows(item + "/Selected"));
		// Loading restores the steel bridge and returns to the Hud screen.
		Play.Click(item + "/Load");
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "Hud"));
		Assert.Equal(BridgeLinkType.Steel, bridgeController.GetStoredBridgeForSerialization().links.Single().linkType);

		Play.Click(hud + "Constructions");
		Play.At(item + "/Rename/Name").GetComponent<InputField>().text = "Tower";
		Play.Click(item + "/Rename/Rename");
		// Restarting shows that the rename to Tower was stored with the level.
		Play.Restart(save);
		Level level = Play.The<Levels>().levels[0];
		Assert.Equal("Tower", level.bridgeSavegames.Single().name);

		Play.StartLevel(level.configuration.id);
		Play.Click(hud + "Constructions");
		Play.Click(item + "/Delete/Delete");
		Assert.Empty(level.bridgeSavegames);
		// Deleting the only bridge removes the grid and shows the empty text instead.
		Assert.Null(GameObject.Find(browser + "Savegames/Grid"));
		Assert.Equal("No saved bridges yet.", Play.TextAt(browser + "NoFiles/Shown/Text"));
	}

	[Fact]
	public void ALevelsBrowsersListOnlyItsOwnBridgesAndReplaysTheBridgesWithoutTheReplaysParts()
	{
		const string browser = "LevelGUI/ConstructionBrowser/Content/";
		const string replays = "LevelGUI/ReplaySavegameBrowser/Content/";
		Play.Start();
		// Play.Stored is given the first level; the checks below expect one bridge entry and one
		// replay named Run for it.
		Play.Stored(Play.The<Levels>().levels[0]);

		Play.StartLevel("Level01");
		Play.Click("LevelGUI/Hud/Content/Constructions");
		Assert.False(Play.Shows(browser + "NoFiles"));
		// The bridge list shows the entry without a Replay part.
		Assert.False(Play.Shows(browser + "Savegames/Grid/Savegame 01/Replay"));
		Play.Click(browser + "Back");
		Play.Click("LevelGUI/Hud/Content/Replays");
		Assert.Equal("Run", Play.TextAt(replays + "Savegames/Grid/Savegame 01/Name"));

		Play.Click(replays + "Back");
		Play.Click("LevelGUI/Hud/Content/Exit");
		Play.Reached("Level02");
		Play.StartLevel("Level02");
		Play.Click("LevelGUI/Hud/Content/Constructions");
		// Level02 has none of the first level's entries, in either browser.
		Assert.True(Play.Shows(browser + "NoFiles"));
		Play.Click(browser + "Back");
		Play.Click("LevelGUI/Hud/Content/Replays");
		Assert.True(Play.Shows(replays + "NoFiles"));
	}

	[Fact]
	public void AReplayIsListedUnderItsLevelWithItsScoreThenRenamedAndDeleted()
	{
		Play.Start();
		Levels levels = Play.The<Levels>();
		var storage = Play.The<ReplaySavegameStorage>();
		// Two replays of the second level with the same score, one solved and one failed.
		storage.WriteSavegame(levels.levels[1].CreateReplaySavegame("first", 700, ScoringResult.LevelSolved), new byte[] { 1 });
		storage.WriteSavegame(levels.levels[1].CreateReplaySavegame("second", 700, ScoringResult.LevelFailed), new byte[] { 1 });
		storage.WriteSavegameMetaData();
		Play.Open("ReplaySavegameBrowser");
		// LevelItem 01 is the first level listed with replays, which here is the second level.
		const string grid = "MainMenuGUI/ReplaySavegameBrowser/Content/Levels/LevelItem 01/Grid/";
		Assert.Equal("700", Play.TextAt(grid + "Savegame 01/Replay/Shown/Score"));
		Assert.False(Play.Shows("MainMenuGUI/ReplaySavegameBrowser/Content/NoFiles"));
		// Only the solved replay shows the Finished marker.
		Assert.True(Play.Shows(grid + "Savegame 01/Replay/Shown/Finished"));
		Assert.False(Play.Shows(grid + "Savegame 02/Replay/Shown/Finished"));

		Play.At(grid + "Savegame 01/Rename/Name").GetComponent<InputField>().text = "best";
		Play.Click(grid + "Savegame 01/Rename/Rename");
		Play.Click(grid + "Savegame 02/Delete/Delete");
		// After the rename and the delete, the level keeps only the renamed replay.
		Assert.Equal(new[] { "best" }, levels.levels[1].replaySavegames.Select(r => r.name));
	}

	/// <summary>
	/// Builds a bridge of one link of the given material between two fixed points.
	/// </summary>
	static BridgeSaveData Bridge(BridgeLinkType material)
	{
		var bridge = new BridgeSaveData();
		bridge.links.Add(new BridgeLinkSaveData { linkType = material, posFrom = (float2)new Vector2(-2f, 0f), posTo = (float2)new Vector2(-1.5f, 0f) });
		return bridge;
	}

	[Fact]
	public void NextLevelFromTheFinishScreenSelectsTheNextLevel()
	{
		Play.Start();
		Play.StartSelectedLevel();
		// A built road lets the run reach the finish window, where Next is clicked.
		DriveTests.BuildRoad();
		Play.Click("LevelGUI/Hud/Content/Drive");
		DriveTests.ToTheFinish();

		Play.Click("LevelGUI/LevelFinishWindow/Content/Next");

		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Next goes back to the menu with the following level selected, on level selection.
		Assert.Equal("Level02", Play.The<Levels>().selectedLevel.configuration.id);
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelSelection"));
	}
}
