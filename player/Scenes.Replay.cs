using TordeRel.Replay.TordeRelReplay;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// A level's replay: the recorder and player services, a crate that falls while it is recorded, the drive input
	/// that starts a run (and with it the recording), the replay controls (hidden while the game is paused; a replay
	/// opened from the main menu leaves to it; a finished run's replay returns to the finish screen, any other to
	/// building or, in a level only driven, to driving) and the dialog that saves the replay.
	/// </summary>
	private static void Replay(GameObject root, Transform gui, Transform hud)
	{
		var replayPrefabs = ScriptableObject.CreateInstance<ReplayPrefabs>();
		replayPrefabs.prefabIds.Add(new PrefabIdPair { id = "Crate", prefab = Crate(null) });
		Crate(root.transform).transform.position = new Vector3(0f, 10f, 0f);

		GameObject replay = Make.Object("Replay", root.transform, typeof(RecorderSampler), typeof(TordeRelReplayRecorder),
			typeof(PlayerSampler), typeof(StuntsComponentsToKeepOnReplayInstances), typeof(TordeRelReplayPlayer), typeof(TordeRelReplaySerializer),
			typeof(ReplayRecording), typeof(ReplayPlaying), typeof(ReplaySavegameLoader), typeof(ReplaySavegameLoaderStateAfterLoad),
			typeof(ThrottleBrakeInput), typeof(DriveModeRun));
		replay.GetComponent<RecorderSampler>().recordingOptions = new GameObjectTrackPlayer.RecordingOptions();
		replay.GetComponent<TordeRelReplayPlayer>().replayPrefabs = replayPrefabs;
		replay.GetComponent<TordeRelReplayPlayer>().replayAudioClips = ScriptableObject.CreateInstance<ReplayAudioClips>();
		var input = replay.GetComponent<ThrottleBrakeInput>();
		input.throttle = Input(KeyCode.UpArrow);
		input.brake = Input(KeyCode.DownArrow);
		input.frontRotation = Input(KeyCode.RightArrow);
		input.backRotation = Input(KeyCode.LeftArrow);

		GameObject replayButton = Make.Object("Replay", hud, typeof(UnityEngine.UI.Button), typeof(ReplayModeButton), typeof(ReplayContextButton));
		replayButton.GetComponent<ReplayContextButton>().context = ReplayContext.ReplayContexts.DriveMode;
		GameObject controls = Make.Object("ReplayControls", hud, typeof(LevelStateVisibility));
		Make.Set<LevelStateVisibility>(controls, "levelStates", new[] { LevelState.Replay, LevelState.LevelFinishReplay });
		Transform shown = Make.Object("Shown", controls.transform, typeof(ReplayGuiElementsVisibility)).transform;
		Make.Object("Play", Shown(shown, "Paused", typeof(ReplayPlayerIsPausedVisibility)).transform.GetChild(0),
			typeof(UnityEngine.UI.Button), typeof(PlayReplayButton));
		Make.Object("Pause", Shown(shown, "Playing", typeof(ReplayPlayerIsPlayingVisibility)).transform.GetChild(0),
			typeof(UnityEngine.UI.Button), typeof(PauseReplayButton));
		GameObject timeline = Make.Object("Timeline", shown, typeof(Slider), typeof(UGUIScrubbableTimeline), typeof(ReplayTimeline));
		timeline.GetComponent<UGUIScrubbableTimeline>().slider = timeline.GetComponent<Slider>();
		timeline.GetComponent<Slider>().onValueChanged.AddListener(value => timeline.GetComponent<UGUIScrubbableTimeline>().OnTimelineChanged());
		Text(shown, "Time", typeof(ReplayTimeText));
		// A level only driven leaves its replay to drive again, as from its finish screen; the others leave it to build.
		StateButton(OnlyDriving(shown, "Building", true), "Build", LevelState.Build, LevelState.Replay);
		StateButton(OnlyDriving(shown, "Driving", false), "Drive", LevelState.Drive, LevelState.Replay);
		StateButton(shown, "Finish", LevelState.LevelFinish, LevelState.LevelFinishReplay);
		var menu = (ReplayContextVisibility)Shown(shown, "Menu", typeof(ReplayContextVisibility));
		menu.context = ReplayContext.ReplayContexts.MainMenuReplayBrowser;
		Make.Object("Exit", menu.transform.GetChild(0), typeof(UnityEngine.UI.Button), typeof(ExitLevelButton));
		SaveDialogButton(shown, "SaveReplay");
		shown.Find("Save").gameObject.AddComponent<CanvasGroup>();
		shown.Find("Save").gameObject.AddComponent<ReplayPlayerHasReplayInteractability>();

		SaveDialog(gui, "SaveReplay", typeof(ReplaySavegameSaveDialog));
	}

	/// <summary>The recorded crate: a prefab asset when it has no parent, else its copy in the level.</summary>
	private static GameObject Crate(Transform parent)
	{
		GameObject crate = parent == null
			? Make.Prefab("Crate", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(StuntsReplayRecordable))
			: Make.Object("Crate", parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(StuntsReplayRecordable));
		Make.Set(crate.GetComponent<StuntsReplayRecordable>(), "_prefabId", "Crate");
		Make.Set(crate.GetComponent<StuntsReplayRecordable>(), "recordGlobalTransforms", true);
		return crate;
	}

	private static VehicleInput Input(KeyCode key)
	{
		return new VehicleInput { key = key, digitalToAnalogInput = new DigitalToAnalogInput() };
	}
}
