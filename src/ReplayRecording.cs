/*
 * Starts recording when the drive run starts, one frame later, after raising BeforeStarted so
 * recordables can register first. Listed transitions out of Drive and LevelFinish stop recording,
 * and application pause or resume pauses or resumes the recorder. isRecording blocks duplicate
 * starts, and delayedRecordingStart holds the pending coroutine so a stop can cancel it.
 */
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using TordeRel.Replay;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplayRecording : InitializationBehaviour
{
	public event System.Action BeforeStarted;

	private LevelStateMachine levelStateMachine;
	private DriveModeRun driveModeRun;
	private BridgeConstructorApplication bridgeConstructorApplication;

	private IReplayRecorder replayRecorder;
	private CoroutineEx delayedRecordingStart;
	
	private bool isRecording;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(out this.replayRecorder), this.GetService(out this.levelStateMachine), this.GetService(out this.driveModeRun), this.GetService(out this.bridgeConstructorApplication));

		this.driveModeRun.Started += this.StartRecording;
		this.bridgeConstructorApplication.ApplicationPauseEvent += this.OnApplicationPaused;

		// listen for level state transitions in order to stop recording
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, new System.Action(this.StopRecording), -10));
		// Restarting Drive from Drive also stops the current recording.
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, new System.Action(this.StopRecording), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Replay, new System.Action(this.StopRecording), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, new System.Action(this.StopRecording), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, new System.Action(this.StopRecording), -10));
		this.levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.LevelFinishReplay, new System.Action(this.StopRecording), -10));
	}
	
	protected override void OnDestroyEx()
	{
		this.StopDelayedRecordingStart();

		if (this.levelStateMachine != null)
		{
			this.levelStateMachine.Remove(new System.Action(this.StartRecording));
			this.levelStateMachine.Remove(new System.Action(this.StopRecording));
		}

		if (this.driveModeRun != null)
		{
			this.driveModeRun.Started -= this.StartRecording;
		}

		if (this.bridgeConstructorApplication != null)
		{
			this.bridgeConstructorApplication.ApplicationPauseEvent -= this.OnApplicationPaused;
		}

		base.OnDestroyEx();
	}

	private void StartRecording()
	{
		// isRecording is set before the coroutine runs, so a second Started in the same frame is
		// ignored.
		if (this.isRecording)
		{
			return;
		}

		this.isRecording = true;

		if (this.delayedRecordingStart == null)
		{
			this.delayedRecordingStart = this.StartCoroutine(this.DelayedStartRecording());
		}
	}

	private IEnumerable DelayedStartRecording()
	{
		// GameObjects will be activated next frame, so record next frame
		yield return null;

		// Raised just before Record, so listeners such as StuntsReplayRecordable can add
		// themselves to the recorder before the first sample.
		if (this.BeforeStarted != null)
		{
			this.BeforeStarted();
		}

		this.replayRecorder.Record();
		// Cleared so a later StartRecording can launch a new coroutine.
		this.delayedRecordingStart = null;
	}

	public void StopRecording()
	{
		// Cancels a pending start, so a recording stopped in its first frame never begins.
		this.StopDelayedRecordingStart();

		// stop replay recorder only if it is recording or paused
		if (this.replayRecorder.isRecording || this.replayRecorder.isPaused)
		{
			this.replayRecorder.Stop();
		}

		this.isRecording = false;
	}

	private void StopDelayedRecordingStart()
	{
		this.isRecording = false;

		if (this.delayedRecordingStart != null)
		{
			this.delayedRecordingStart.Stop();
			this.delayedRecordingStart = null;
		}
	}

	private void OnApplicationPaused(bool isPaused)
	{
		// Pausing only affects an active recording, and resuming calls Record only on a paused
		// one.
		if (isPaused && this.replayRecorder.isRecording)
		{
			this.replayRecorder.Pause();
		}
		else if (!isPaused && this.replayRecorder.isPaused)
		{
			this.replayRecorder.Record();
		}
	}
}
