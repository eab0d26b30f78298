/*
 * Mirrors the Pauser onto the replay recorder: pausing stops an active recording, and unpausing
 * resumes a paused one. While LevelFinishWindow is set on the Screens layer, pause changes are
 * ignored.
 */
using System.Collections;
using TordeRel;
using TordeRel.Replay;
using UnityEngine;

public class ReplayRecordingPauser : InitializationBehaviour
{
	private Pauser pauser;
	private IReplayRecorder replayRecorder;
	private LayerManager layerManager;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(out pauser), GetService(out replayRecorder), GetService(out layerManager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(pauser))
		{
			if (layerManager.IsSet("Screens", "LevelFinishWindow")) return;

			// A recorder that is neither recording nor paused is left untouched in both
			// directions.
			if (pauser.isPaused && replayRecorder.isRecording)
			{
				replayRecorder.Pause();
			}
			else if (!pauser.isPaused && replayRecorder.isPaused)
			{
				replayRecorder.Record();
			}
		}
	}
}
