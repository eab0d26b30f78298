/*
 * Tests replays through the live level scene. RecordARun starts the first level, holds the
 * throttle for two frames and lets two seconds pass in Drive, so the recorder is still running
 * when a test takes over. Clicking Build stops recording, and the recording can then be played,
 * paused, scrubbed, saved and loaded from the menus. The recorder and player are reached through
 * their interfaces, and the recording is cast back to TordeRelReplay to read its tracks and
 * lastKey. SaveReplay and ReplayCrate are shared by the tests below.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.Replay;
using TordeRel.Replay.TordeRelReplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The replay jobs, played through the level scene.</summary>
public partial class ReplayTests
{
	const string hud = "LevelGUI/Hud/Content/";
	/// <summary>
	/// The replay controls live under the HUD, below their Shown child.
	/// </summary>
	const string controls = hud + "ReplayControls/Shown/";

	/// <summary>Starts the first level, drives (the throttle starts the run) for two seconds and goes back to Build.</summary>
	static string RecordARun()
	{
		string save = Play.Start();
		Play.StartSelectedLevel();
		Play.Click(hud + "Drive");
		// The throttle is held for two frames only; the run then goes on without input.
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunFrames(2);
		Input.SetKey(KeyCode.UpArrow, false);
		// These two seconds set the recording length that the tests expect between 1.8 and 2.2.
		Host.RunSeconds(2f);
		return save;
	}

	/// <summary>Saves the replay shown under a name, from the replay controls.</summary>
	static void SaveReplay(string name)
	{
		Play.Click(controls + "Save");
		Play.At("LevelGUI/SaveReplay/Content/Name").GetComponent<InputField>().text = name;
		Play.Click("LevelGUI/SaveReplay/Content/Save");
	}

	static GameObject ReplayCrate()
	{
		// Returns the first copy placed under the player's instance parent; it throws if that
		// parent is absent.
		return GameObject.Find(TordeRelReplayPlayer.replayInstancesParentName).transform.GetChild(0).gameObject;
	}

	[Fact]
	public void DrivingRecordsTheLevelsObjectsUntilDriveIsLeft()
	{
		RecordARun();
		IReplayRecorder recorder = Play.The<TordeRelReplayRecorder>();
		Assert.True(recorder.isRecording);

		Play.Click(hud + "Building/Build");

		Assert.False(recorder.isRecording);
		Assert.True(recorder.hasReplay);
		// lastKey, the time of the last key, gives the recording's length.
		float duration = ((TordeRelReplay)recorder.GetReplay()).lastKey;
		Assert.InRange(duration, 1.8f, 2.2f);
		string vehicle = Play.The<Levels>().selectedLevel.configuration.vehicle;
		// Only root tracks are compared: the crate first, then the level's vehicle.
		Assert.Equal(new[] { "Crate", vehicle }, ((TordeRelReplay)recorder.GetReplay()).gameObjectTracks.Where(t => t.rootTrack == null).Select(t => t.prefabId));
		Host.RunSeconds(1f);
		// A further second after leaving Drive leaves lastKey unchanged, so nothing more was
		// recorded.
		Assert.Equal(duration, ((TordeRelReplay)recorder.GetReplay()).lastKey);
	}

	[Fact]
	public void TheReplayShowsACopyThatFollowsTheRecordedFallInsteadOfTheLiveObject()
	{
		RecordARun();
		GameObject crate = GameObject.Find("GameRoot/Crate");
		float endHeight = crate.transform.position.y;
		Play.Click(hud + "Building/Build");
		// Moving the live crate to the origin shows that the copy does not follow it.
		crate.transform.position = Vector3.zero;

		Play.Click(hud + "Replay");

		Assert.False(crate.activeSelf);
		IReplayPlayer player = Play.The<TordeRelReplayPlayer>();
		Assert.True(player.isPlaying);
		GameObject copy = ReplayCrate();
		// The copy has no Rigidbody, so its motion comes only from the recorded keys.
		Assert.Null(copy.GetComponent<Rigidbody>());
		// Early in playback the copy is still above the end height and below 10.
		Assert.True(copy.transform.position.y < 10f && copy.transform.position.y > endHeight, copy.transform.position + " " + endHeight + " " + player.time);
		Host.RunSeconds(2f);
		// After two more seconds the copy rests at the recorded end height, to one decimal place.
		Assert.Equal(endHeight, copy.transform.position.y, 1);
		Assert.False(Play.Shows(controls + "Menu"));

		Play.Click(controls + "Building/Build");
		Assert.True(crate.activeSelf);
		// Back in Build the live crate is active again and the copy is hidden.
		Assert.False(copy.activeInHierarchy);
	}

	[Fact]
	public void PauseAndPlaySwapTheirButtonsAndPlayAtTheEndStartsOver()
	{
		RecordARun();
		Play.Click(hud + "Replay");
		IReplayPlayer player = Play.The<TordeRelReplayPlayer>();
		Assert.True(Play.Shows(controls + "Playing"));
		Assert.False(Play.Shows(controls + "Paused"));

		Play.Click(controls + "Playing/Shown/Pause");
		float pausedAt = player.time;
		// Half a second passes while paused and the time does not move.
		Host.RunSeconds(0.5f);

		Assert.True(player.isPaused);
		Assert.Equal(pausedAt, player.time);
		Assert.True(Play.Shows(controls + "Paused"));
		Assert.False(Play.Shows(controls + "Playing"));
		Play.Click(controls + "Paused/Shown/Play");
		Assert.True(player.time > pausedAt);
		// Three seconds run past the recording's length of about two, so time stops at the
		// duration and the controls switch to Paused.
		Host.RunSeconds(3f);
		Assert.Equal(player.duration, player.time);
		Assert.True(Play.Shows(controls + "Paused"));

		// Play at the end starts over from near zero.
		Play.Click(controls + "Paused/Shown/Play");
		Assert.True(player.isPlaying);
		Assert.True(player.time < 1f);
	}

	[Fact]
	public void ScrubbingTheTimelineSeeksPausesAndShowsTheTime()
	{
		RecordARun();
		Play.Click(hud + "Replay");
		IReplayPlayer player = Play.The<TordeRelReplayPlayer>();
		Slider timeline = Play.At(controls + "Timeline").GetComponent<Slider>();
		Host.RunSeconds(1.5f);
		// The timeline value is time over duration; at 1.5 seconds the label shows 0:01.
		Assert.Equal(player.time / player.duration, timeline.value, 3);
		Assert.Equal("0:01", Play.TextAt(controls + "Time"));

		// Sliding to 0.25 seeks to a quarter of the duration, about half a second, pauses, and the
		// label then shows 0:00.
		Play.Slide(controls + "Timeline", 0.25f);
		Host.RunFrame();

		Assert.True(player.isPaused);
		Assert.Equal(player.duration / 4f, player.time, 3);
		Assert.Equal("0:00", Play.TextAt(controls + "Time"));
	}

	[Fact]
	public void ASavedReplayKeepsItsScoreAndPlaysInItsLevelFromTheMainMenu()
	{
		string save = RecordARun();
		Play.Click(hud + "Replay");
		// The score read while the replay is shown is the one stored with the saved replay.
		int score = Play.The<Scoring>().totalScore;
		SaveReplay("Fall");
		Level level = Play.The<Levels>().selectedLevel;
		Assert.Equal(score, level.replaySavegames.Single().score);

		Play.Restart(save);
		Play.Open("ReplaySavegameBrowser");
		// Loading from the main menu starts the level directly in Replay state.
		Play.Click("MainMenuGUI/ReplaySavegameBrowser/Content/Levels/LevelItem 01/Grid/Savegame 01/Load");

		Assert.Equal(LevelState.Replay, Play.The<LevelStateMachine>().state);
		IReplayPlayer player = Play.The<TordeRelReplayPlayer>();
		Assert.True(player.isPlaying);
		Assert.InRange(player.duration, 1.8f, 2.2f);
		// No live crate exists then; only the copy is shown.
		Assert.False(GameObject.Find("GameRoot/Crate") != null);
		Assert.True(ReplayCrate().activeInHierarchy);
		SaveReplay("Again");
		// Saving again from the loaded replay keeps the same score.
		Assert.Equal(new[] { score, score }, Play.The<Levels>().selectedLevel.replaySavegames.Select(r => r.score));

		Play.Click(controls + "Menu/Shown/Exit");
		// Exiting a replay started from the menu returns to the replay browser.
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "ReplaySavegameBrowser"));
	}

	[Fact]
	public void AfterWatchingTheFinishedRunAndARetryASavedReplayPlaysFromTheLevelsReplayBrowser()
	{
		Play.Start();
		Play.StartSelectedLevel();
		DriveTests.BuildRoad();
		Play.Click(hud + "Drive");
		DriveTests.ToTheFinish();
		// Four seconds after the finish let the finish window offer its Replay button.
		Host.RunSeconds(4f);
		Play.Click("LevelGUI/LevelFinishWindow/Content/Replay");
		SaveReplay("Finished");
		Play.Click(controls + "Finish");
		Play.Click("LevelGUI/LevelFinishWindow/Content/Retry");

		Play.Click(hud + "Replays");
		Play.Click("LevelGUI/ReplaySavegameBrowser/Content/Savegames/Grid/Savegame 01/Load");

		Assert.Equal(LevelState.Replay, Play.The<LevelStateMachine>().state);
		Assert.DoesNotContain(Play.log, message => message.Contains("Invalid"));
		IReplayPlayer player = Play.The<TordeRelReplayPlayer>();
		Assert.True(player.isPlaying);
		// The loaded replay is a different object from the one the recorder holds for the retried
		// run.
		Assert.NotSame(((IReplayRecorder)Play.The<TordeRelReplayRecorder>()).GetReplay(), player.GetReplay());
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "Hud"));
		Assert.False(Play.Shows(controls + "Menu"));
	}
}
