/*
 * Drives the level and menu screens the way a player would. Play.Click, Tap, Drag and
 * FingerGestures feed the input, and Host runs frames or seconds. Assertions read the screen state
 * from the LayerManager's Screens and Windows layers, from object paths under LevelGUI and
 * MainMenuGUI, and from services fetched by Play.The. Levels are entered through LoadLevel,
 * several tests build or drive with the DriveTests helpers, and Play.Restart with the returned
 * save folder checks which progress persists.
 */
using System.Linq;
using OldFingerGestures;
using TordeRel;
using TordeRel.Replay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
	/// <summary>
	/// Path prefixes for the level GUI, its HUD and its finish window; child names are appended to
	/// them.
	/// </summary>
	const string gui = "LevelGUI/";
	const string hud = "LevelGUI/Hud/Content/";
	const string finish = "LevelGUI/LevelFinishWindow/Content/";

	/// <summary>
	/// Takes an index into Levels.levels; index 1 is the level with id Level02. Play.Reached marks
	/// the level reached first, then StartLevel opens it by id.
	/// </summary>
	static void LoadLevel(int index)
	{
		string id = Play.The<Levels>().levels[index].configuration.id;
		Play.Reached(id);
		Play.StartLevel(id);
	}

	/// <summary>
	/// True when the Windows layer is in the given state; the tests pass an empty string to mean no
	/// window is open.
	/// </summary>
	static bool WindowIs(string state)
	{
		return Play.The<LayerManager>().IsSet("Windows", state);
	}

	[Fact]
	public void TheTutorialGuidesTheLevelUntilItIsFinishedAndThenNoMore()
	{
		string save = Play.Start();
		LoadLevel(1);
		// The tutorial of level index 1 opens with an OK window; while that window shows, the
		// hints are hidden and Clear is available.
		Assert.True(WindowIs("TutorialOkWindow"));
		Assert.Equal("Build a bridge so the truck reaches the finish.", Play.TextAt(gui + "TutorialOkWindow/Content/Message"));
		Assert.DoesNotContain(Play.log, line => line.Contains("No localized text"));
		Assert.False(Play.Shows(hud + "Hints"));
		Assert.True(Play.Shows(hud + "BuildControls/Shown/Clear"));

		// Confirming moves on to the overlay step: the hints show, Clear hides, and exactly one of
		// the four highlight arrows exists.
		Play.Click(gui + "TutorialOkWindow/Content/Ok");

		Assert.True(WindowIs("TutorialOverlayWindow"));
		Assert.Equal("Drag a joint to move it.", Play.TextAt(gui + "TutorialOverlayWindow/Content/Message"));
		Assert.True(Play.Shows(hud + "Hints"));
		Assert.False(Play.Shows(hud + "BuildControls/Shown/Clear"));
		Assert.True(Play.The<TutorialHighlight>().isHighlightEnabled);
		Assert.Single(new[] { "leftArrow", "rightArrow", "topArrow", "bottomArrow" }, arrow => GameObject.Find(gui + "TutorialOverlay/TutorialHighlight/" + arrow) != null);

		// Driving before moving a joint takes the fork to "Done", which hides the hints.
		Play.Click(hud + "Drive");
		Assert.False(Play.Shows(hud + "Hints"));
		Assert.True(WindowIs(""));
		Assert.False(Play.The<TutorialHighlight>().isHighlightEnabled);

		// Back to building: a plain road from the starting piece down to the far bank, which the vehicle rolls down without control.
		Play.Click(hud + "Building/Build");
		// Wood is selected, then the road is laid in two drags: from half a unit right of the
		// first anchor to the midpoint, and from there to the second anchor.
		Play.Click(hud + "BuildControls/Shown/Wood/Shown");
		Vector2 from = Scenes.anchors[0] + new Vector2(0.5f, 0f), half = Vector2.Lerp(from, Scenes.anchors[1], 0.5f);
		Play.Drag(from, half);
		Play.Drag(half, Scenes.anchors[1]);
		Play.Click(hud + "Drive");
		// 3.5 s lets the vehicle roll to the finish, which ends the tutorial and unlocks
		// levels[2].
		Host.RunSeconds(3.5f);
		Assert.True(WindowIs("TutorialOkWindow"));
		Assert.Equal("Well done.", Play.TextAt(gui + "TutorialOkWindow/Content/Message"));
		Assert.True(Play.The<Levels>().levels[2].isUnlocked);

		// After a restart from the same save the tutorial counts as finished, so the level opens
		// with no window.
		Play.Restart(save);
		Assert.True(Play.The<Profile>().IsTutorialFinished("Level02"));
		LoadLevel(1);
		Assert.True(WindowIs(""));
	}


	[Fact]
	public void MovingTheDefaultJointLeadsToTheHighlightedDriveButton()
	{
		Play.Start();
		LoadLevel(1);
		Play.Click(gui + "TutorialOkWindow/Content/Ok");
		// The Drive button's highlight center, read before the joint moves, is where the highlight
		// must go next.
		Vector2 drive = Play.At(hud + "Drive").GetComponent<UITutorialHighlightable>().center;

		// The tutorial starts from its default construction, whose joint this moves.
		Vector2 joint = Scenes.anchors[0] + new Vector2(0.5f, 0f), moved = joint + new Vector2(0f, 0.5f);
		// A long press picks the joint, a drag moves it 0.5 up, and the release drops it there;
		// Play.ScreenAt turns the world points into screen points.
		FingerGestures.LongPress(Play.ScreenAt(joint));
		FingerGestures.DragTo(Play.ScreenAt(moved));
		FingerGestures.Release(Play.ScreenAt(moved));
		// Two frames let the tutorial react to the release.
		Host.RunFrames(2);

		Assert.Equal("Start driving.", Play.TextAt(gui + "TutorialOverlayWindow/Content/Message"));
		Assert.Equal(drive, Play.The<TutorialHighlight>().center);
		Assert.True(Play.Shows(hud + "Hints"));

		// Back in the unfinished tutorial, its default construction comes before the autosave of the moved joint.
		Assert.Null(Play.The<BridgeController>().GetJointAt(joint));
		// Before leaving, the original spot is empty because the joint moved; after the reload the
		// joint is back there, although an autosave exists.
		Play.Click(hud + "Exit");
		LoadLevel(1);
		Assert.NotNull(Play.The<BridgeController>().GetJointAt(joint));
		Assert.True(Play.The<Levels>().levels[1].autosaveBridgeSavegame != null);
	}

	[Fact]
	public void SelectingTheCableMaterialAdvancesTheCableTutorial()
	{
		Play.Start();
		// The tutorial of level index 2 moves its message on only once the cable material is
		// selected.
		LoadLevel(2);
		Play.Click(gui + "TutorialOkWindow/Content/Ok");
		Assert.Equal("Select the cable.", Play.TextAt(gui + "TutorialOverlayWindow/Content/Message"));

		Play.Click(hud + "BuildControls/Shown/Cable/Shown");

		Assert.Equal("Add a bridge element.", Play.TextAt(gui + "TutorialOverlayWindow/Content/Message"));
	}

	[Fact]
	public void TheFinishScreenShowsTheResultAndObjectivesOfEachRunWithItsSound()
	{
		Play.Start();
		LoadLevel(0);
		DriveTests.BuildRoad();
		Play.Click(hud + "Drive");
		DriveTests.ToTheFinish();

		Assert.True(Play.Shows(finish + "Solved"));
		Assert.False(Play.Shows(finish + "Failed"));
		// The level asks only to reach the finish.
		Assert.Equal("Reach the finish.", Play.TextAt(finish + "ReachFinish"));
		// Only the objectives the level has are created, so Score is absent here; Drive stays
		// non-interactive on the finish screen.
		Assert.Null(GameObject.Find(finish + "Score"));
		Assert.False(Play.At(finish + "Drive").GetComponent<CanvasGroup>().interactable);
		Assert.Equal("x0", Play.TextAt(finish + "GreenStarsCount"));
		Assert.True(AudioController.IsPlaying("LevelSuccess"));

		// Without its road, the next run falls into the gorge.
		Play.Click(finish + "Retry");
		// Two undos after Retry take back the construction; 8 s covers the fall and the appearance
		// of the fail screen.
		Play.Click(hud + "BuildControls/Shown/Undo");
		Play.Click(hud + "BuildControls/Shown/Undo");
		Play.Click(hud + "Drive");
		Host.RunSeconds(8f);

		Assert.True(Play.Shows(finish + "Failed"));
		Assert.False(Play.Shows(finish + "Solved"));
		Assert.True(AudioController.IsPlaying("LevelFail"));
	}

	/// <summary>
	/// Collects the text of every active Text under the path in hierarchy order;
	/// GetComponentsInChildren skips inactive objects by default, so hidden objectives don't
	/// appear.
	/// </summary>
	internal static string[] Texts(string path)
	{
		return Play.At(path).GetComponentsInChildren<Text>().Select(text => text.text).ToArray();
	}

	[Fact]
	public void TheFinishScreenListsTheObjectivesTheLevelAsksForEachWithItsCheckMark()
	{
		Play.Start();
		LoadLevel(3);
		// Level index 3 asks for at least 2000 points, which a steel road reaches here; GreenStars
		// and Flips are not among its objectives, so they are absent.
		DriveTests.BuildRoad(BridgeLinkType.Steel);
		Play.Click(hud + "Drive");
		DriveTests.ToTheFinish();
		Assert.Equal("Score at least 2000 points.", Play.TextAt(finish + "Score"));
		Assert.True(Play.Shows(finish + "Score"));
		Assert.Null(GameObject.Find(finish + "GreenStars"));
		Assert.Null(GameObject.Find(finish + "Flips"));
		Assert.NotNull(GameObject.Find(finish + "ReachFinish"));
		// Passed with its score, it unlocks the next level.
		Assert.True(Play.The<Levels>().levels[4].isUnlocked);
	}

	[Fact]
	public void ALevelOnlyDrivenIsDrivenAgainFromItsFinishScreenOrItsReplayAndNeverBuilt()
	{
		Play.Start();
		LoadLevel(5);
		var machine = Play.The<LevelStateMachine>();
		DriveTests.WhenTheSmasherTurns(1f);
		Play.Click(hud + "Drive");
		DriveTests.ToTheFinish();
		// On a level that is only driven, Retry stays on the finish screen instead of returning to
		// building.
		Play.Click(finish + "Retry");
		Assert.Equal(LevelState.LevelFinish, machine.state);

		// Drive from the finish screen restarts at normal time scale with the HUD, and Build is
		// ignored while driving.
		Play.Click(finish + "Drive");
		Assert.Equal(LevelState.Drive, machine.state);
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "Hud"));
		Assert.Equal(1f, Time.timeScale);
		Play.Click(hud + "Building/Build");
		Assert.Equal(LevelState.Drive, machine.state);

		// From the replay, Build is ignored as well, and Drive goes back to driving.
		Play.Click(hud + "Replay");
		Play.Click(hud + "ReplayControls/Shown/Building/Build");
		Assert.Equal(LevelState.Replay, machine.state);
		Play.Click(hud + "ReplayControls/Shown/Driving/Drive");
		Assert.Equal(LevelState.Drive, machine.state);
	}

	[Fact]
	public void TheLevelDetailsShowTheSelectedLevelsVehicleUnlockItemAndObjectives()
	{
		const string levels = "MainMenuGUI/LevelSelection/Content/";
		const string details = levels + "Details/";
		Play.Start();
		// The level details read the progress set here: Level06 reached, and one unlock item
		// collected on levels[0].
		Play.Reached("Level06");
		Play.The<Levels>().levels[0].collectedUnlockItems = 1;
		Play.Open("LevelSelection");
		Assert.True(Play.Shows(details + "VehicleDisplay/PickupTruck"));
		Assert.False(Play.Shows(details + "VehicleDisplay/DumpTruckArticulated"));
		Assert.True(Play.Shows(details + "UnlockItem/Shown/Collected"));
		Assert.True(Play.Shows(levels + "Levels/Content/Level01/UnlockItem/Shown/Collected"));
		Assert.False(Play.Shows(levels + "Levels/Content/Level02/UnlockItem/Shown/Collected"));
		// The first level asks only to reach the finish, so Texts yields one entry.
		Assert.Equal(new[] { "Reach the finish." }, Texts(details + "ObjectivesGrid"));

		Play.Click(levels + "Levels/Content/Level02");
		Assert.False(Play.Shows(details + "UnlockItem/Shown/Collected"));

		// The campaign sprites come in order; opening Campaign2 switches the details to its
		// vehicle and its objectives.
		Play.Open("LevelPackageSelection");
		Assert.Equal(new[] { "Campaign1", "Campaign2" }, Play.At("MainMenuGUI/LevelPackageSelection/Content/Packages/Content").GetComponentsInChildren<LevelPackageSprite>()
			.Select(sprite => sprite.GetComponent<Image>().sprite.name));
		Play.Click("MainMenuGUI/LevelPackageSelection/Content/Packages/Content/Campaign2/Unlocked/Shown/Open");
		Assert.True(Play.Shows(details + "VehicleDisplay/DumpTruckArticulated"));
		Assert.Equal(new[] { "Score at least 2000 points.", "Reach the finish." }, Texts(details + "ObjectivesGrid"));

		// Level06 has no unlock item, so both the details and its list entry hide the UnlockItem
		// object.
		Play.Click(levels + "Levels/Content/Level06");
		Assert.False(Play.Shows(details + "UnlockItem"));
		Assert.False(Play.Shows(levels + "Levels/Content/Level06/UnlockItem"));
		Assert.Equal(new[] { "Reach the finish." }, Texts(details + "ObjectivesGrid"));
	}

	[Fact]
	public void TheTitleMarksTheFreeEditionAndItsExitQuits()
	{
		Play.Start();
		// Play.Start without arguments gives the free edition; fullEdition: true starts without
		// the mark.
		Assert.True(Play.Shows("MainMenuGUI/Title/Content/FreeEdition"));

		Play.Click("MainMenuGUI/Title/Content/Exit");
		Assert.True(Host.quitRequested);

		Play.Start(fullEdition: true);
		Assert.False(Play.Shows("MainMenuGUI/Title/Content/FreeEdition"));
	}

	[Fact]
	public void TheSaveDialogAndTheBrowsersDialogsLeadToTheScreensThatTheirOpenersSet()
	{
		// Path of the first savegame entry in the construction browser.
		const string item = gui + "ConstructionBrowser/Content/Savegames/Grid/Savegame 01/";
		Play.Start();
		LoadLevel(0);
		Level level = Play.The<Levels>().levels[0];
		Play.Click(hud + "Save");
		// Cancel closes the dialog without saving; Save adds exactly one savegame.
		Play.Click(gui + "SaveConstruction/Content/Cancel");
		Assert.True(WindowIs(""));
		Assert.Empty(level.bridgeSavegames);
		Play.Click(hud + "Save");
		Play.Click(gui + "SaveConstruction/Content/Save");
		Assert.True(WindowIs(""));
		Assert.Single(level.bridgeSavegames);

		// A rename or delete cancelled leaves the savegame as it was in the open browser; Back and Load return to the HUD.
		var layers = Play.The<LayerManager>();
		Play.Click(hud + "Constructions");
		// A name typed and then cancelled must not be applied.
		Play.At(item + "Rename/Name").GetComponent<InputField>().text = "Tower";
		Play.Click(item + "Rename/Cancel");
		Play.Click(item + "Delete/Cancel");
		Assert.True(layers.IsSet("Screens", "ConstructionBrowser"));
		Assert.NotEqual("Tower", level.bridgeSavegames.Single().name);
		Play.Click(gui + "ConstructionBrowser/Content/Back");
		Assert.True(layers.IsSet("Screens", "Hud"));
		Play.Click(hud + "Replays");
		Play.Click(gui + "ReplaySavegameBrowser/Content/Back");
		Assert.True(layers.IsSet("Screens", "Hud"));
		Play.Click(hud + "Constructions");
		Play.Click(item + "Load");
		Assert.True(layers.IsSet("Screens", "Hud"));
	}

	[Fact]
	public void AMenuScreenStaysWhileItsHideClipPlaysAndTheOptionsPlayTheClipOfTheirInDirection()
	{
		Play.Start();
		Play.Tap("MainMenuGUI/Title/Content/Options");
		// After 0.1 s the title is still there while its hide clip plays and the options slide in;
		// by 0.4 s the title content is gone and the clip has ended.
		Host.RunSeconds(0.1f);
		Assert.NotNull(GameObject.Find("MainMenuGUI/Title/Content"));
		Assert.True(Play.At("MainMenuGUI/Options").GetComponent<Animation>()["FromLeft_Layer1"].enabled);

		Host.RunSeconds(0.3f);
		Assert.Null(GameObject.Find("MainMenuGUI/Title/Content"));
		Assert.False(Play.At("MainMenuGUI/Options").GetComponent<Animation>()["FromLeft_Layer1"].enabled);
	}

	[Fact]
	public void MenuMusicGivesWayToBuildAndDriveMusicInALevel()
	{
		Play.Start();
		Assert.True(AudioController.IsPlaying("Menu_Music"));

		LoadLevel(0);
		Assert.True(AudioController.IsPlaying("Build_Music_1"));
		Assert.False(AudioController.IsPlaying("Menu_Music"));
		// In build mode the drive-mode audio controller plays nothing and returns null; while
		// driving it returns the sound and plays it.
		Assert.Null(Play.The<DriveModeAudioController>().Play("WaterSplash"));

		Play.Click(hud + "Drive");
		Assert.True(AudioController.IsPlaying("Drive_Music_1"));
		Assert.False(AudioController.IsPlaying("Build_Music_1"));
		Assert.NotNull(Play.The<DriveModeAudioController>().Play("WaterSplash"));
		Assert.True(AudioController.IsPlaying("WaterSplash"));
	}

	[Fact]
	public void TheMenusButtonsTakeTheColourTheme()
	{
		Play.Start();

		// The Play button's ColorBlock must equal the colors of the provider's default theme.
		Assert.Equal(Play.The<ButtonColorsProvider>().GetColors("default").colors, Play.At("MainMenuGUI/Title/Content/Play").GetComponent<UnityEngine.UI.Button>().colors);
	}

	[Fact]
	public void TheSelectedLevelsThumbnailIsShownWithItsDetails()
	{
		const string thumbnail = "MainMenuGUI/LevelSelection/Content/Details/Thumbnail";
		Play.Start();
		Play.Open("LevelSelection");
		// The thumbnail holds one clone of the selected level's prefab; selecting another level
		// replaces it instead of adding a second.
		Assert.Equal("Level01(Clone)", Play.At(thumbnail).transform.GetChild(0).name);

		Play.Click("MainMenuGUI/LevelSelection/Content/Levels/Content/Level02");
		Assert.Equal("Level02(Clone)", Play.At(thumbnail).transform.GetChild(0).name);
		Assert.Equal(1, Play.At(thumbnail).transform.childCount);
	}

	[Fact]
	public void ADraggedCarouselSettlesOnItsNearestEntry()
	{
		Play.Start();
		Play.Open("LevelSelection");
		GameObject list = Play.At("MainMenuGUI/LevelSelection/Content/Levels");
		var scroll = list.GetComponent<ScrollRect>();
		float start = scroll.horizontalNormalizedPosition;

		// A drag of 200 pixels to the left from the screen center, sent straight to the list's
		// drag handlers.
		var pointer = new PointerEventData(EventSystem.current) { position = new Vector2(640f, 360f) };
		ExecuteEvents.Execute<IBeginDragHandler>(list, pointer, (handler, data) => handler.OnBeginDrag(pointer));
		pointer.position -= new Vector2(200f, 0f);
		ExecuteEvents.Execute<IDragHandler>(list, pointer, (handler, data) => handler.OnDrag(pointer));
		ExecuteEvents.Execute<IEndDragHandler>(list, pointer, (handler, data) => handler.OnEndDrag(pointer));
		Assert.NotEqual(start, scroll.horizontalNormalizedPosition);
		// Two seconds let the carousel settle after the release.
		Host.RunSeconds(2f);

		// Five entries with the paddings: their positions are a quarter apart.
		float position = scroll.horizontalNormalizedPosition;
		// With five entries the stops are 0, 0.25, 0.5, 0.75 and 1. For example, 0.5004 × 4 =
		// 2.0016 rounds to 2, giving 0.5, which matches 0.5004 to three decimals.
		Assert.Equal(Mathf.Round(position * 4f) / 4f, position, 3);
	}

	[Fact]
	public void TheBootSceneShowsEveryStepOfTheShaderWarmUpAndLeavesForTheMainMenuWhenItIsDone()
	{
		Host.Reset();
		// A fresh temporary folder as the persistent data path, so the boot starts without earlier
		// saves.
		Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory("game-").FullName;
		Boot.Start();
		var steps = new System.Collections.Generic.List<string>();
		// Runs at most 60 frames and stops once the main menu is loaded; each new progress text is
		// recorded once.
		for (int frame = 0; frame < 60 && Application.loadedLevelName != Boot.MainMenuScene; frame++)
		{
			Host.RunFrame();
			GameObject progress = GameObject.Find("LoadingScreen/Progress");
			if (progress != null && !steps.Contains(progress.GetComponent<UnityEngine.UI.Text>().text))
			{
				steps.Add(progress.GetComponent<UnityEngine.UI.Text>().text);
			}
		}
		// The shader steps start at 50%: 62.5, 75 and 87.5 show as 62, 75 and 88. The first
		// recorded text is empty, and no 100% text is seen before the menu loads.
		Host.RunFrames(2);

		// Each warmed-up shader of four adds an eighth: the shader phase is the second half of the bar.
		Assert.Equal(new[] { "", "Loading 62%", "Loading 75%", "Loading 88%" }, steps);
		Assert.Null(GameObject.Find("LoadingScreen"));
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "Title"));
	}

	[Fact]
	public void ThePauseScreenStopsGameTimeAndTheRecordingAndBlursTheViewUntilResumed()
	{
		Play.Start();
		LoadLevel(0);
		Play.Click(hud + "Drive");
		// The up arrow is held for two frames before the test checks that the recorder runs.
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunFrames(2);
		Input.SetKey(KeyCode.UpArrow, false);
		IReplayRecorder recorder = Play.The<TordeRel.Replay.TordeRelReplay.TordeRelReplayRecorder>();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.The<ActivateCameraBlur>().isBlurred);
		Assert.True(recorder.isRecording);

		Play.Click(hud + "Pause");
		// The time scale is checked to be near zero, not exactly zero.
		Assert.True(Time.timeScale < 1e-3f);
		Assert.True(Play.The<ActivateCameraBlur>().isBlurred);
		Assert.True(recorder.isPaused);

		// Resume restores a time scale of 1, removes the blur and resumes recording.
		Play.Click(gui + "Pause/Content/Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.The<ActivateCameraBlur>().isBlurred);
		Assert.True(recorder.isRecording);
	}
}
