/*
 * Registers actions on level state transitions. Entering Replay or LevelFinishReplay plays the
 * recorder's latest replay, and leaving those states stops the player. While a replay is playing,
 * it asks for a high frame rate every frame. A started playback is also reported to the stunts
 * tracker as a watched replay of the current level.
 */
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using TordeRel.Replay;
using TordeRel.Replay.TordeRelReplay;
using TordeRel.Replay.TordeRelReplay.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplayPlaying : InitializationBehaviour
{
	private LevelStateMachine levelStateMachine;
	
	private IReplayRecorder replayRecorder;
	private IReplayPlayer replayPlayer;
	
	private FrameRate frameRate;
	
	private StuntsTracker stuntsTracker;
	private IBinding<Level> levelBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(out this.replayRecorder), this.GetService(out this.replayPlayer), this.GetService(out this.levelStateMachine),
							 this.GetService(out this.frameRate), this.GetService(out this.stuntsTracker), this.GetService(out this.levelBinding));
		
		// listen for level state transitions in order to start and stop playback
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartReplay, LevelState.Replay, new System.Action(this.StartPlayback), 10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Replay, new System.Action(this.StartPlayback), 10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.LevelFinishReplay, new System.Action(this.StartPlayback), 10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Replay, new System.Action(this.StartPlayback), 10));

		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, new System.Action(this.StopPlayback), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Build, new System.Action(this.StopPlayback), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinishReplay, LevelState.LevelFinish, new System.Action(this.StopPlayback), -10));
	}

	protected override void OnDestroyEx()
	{
		if (this.levelStateMachine != null)
		{
			// Removal works by delegate, and new delegates for the same method and target compare
			// equal, so these match the ones registered in AwakeEx.
			this.levelStateMachine.Remove(new System.Action(this.StartPlayback));
			this.levelStateMachine.Remove(new System.Action(this.StopPlayback));
		}

		base.OnDestroyEx();
	}

	private void StartPlayback()
	{
		// Without a recorded replay nothing plays, and no watch is tracked.
		if (this.replayRecorder.hasReplay)
		{
			IReplay replay = this.replayRecorder.GetReplay();
			this.replayPlayer.SetReplay(replay);
			this.replayPlayer.Play();

			this.stuntsTracker.TrackReplayWatched(this.levelBinding.Data);
		}
	}

	private void StopPlayback()
	{
		this.replayPlayer.Stop();
	}

	private void Update()
	{
		// Checked every frame, so the high-FPS request lasts exactly as long as playback.
		if (this.replayPlayer.isPlaying)
		{
			this.frameRate.RequestHighFPSNextFrame();
		}
	}
}
