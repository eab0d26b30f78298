/*
 * Adds its GameObject to the replay recorder while enabled, either at once if recording is running
 * or paused, or on ReplayRecording.BeforeStarted. It removes the object again when disabled.
 * During playback it deactivates the object and restores it when the player stops. Services are
 * fetched with TryGetService, so each use is guarded by a null check.
 */
using TordeRel;
using TordeRel.Replay;
using TordeRel.Replay.TordeRelReplay;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;
using System.Collections;

public class StuntsReplayRecordable : InitializationBehaviour, IReplayRecordable, ITordeRelReplayRecordable
{
	private bool isMarkedForRecording;

	[SerializeField, HideInInspector]
	private string _prefabId;
	[SerializeField]
	private InstanceType _instanceType;
	
	private ReplayRecording replayRecording;
	private IReplayRecorder replayRecorder;
	private IReplayPlayer replayPlayer;
	private bool wasActiveBeforePlayback = true;
	private bool isDeactivatedForPlayback;

	private DynamicObject dynamicObject;

	[SerializeField]
	private bool recordGlobalTransforms;

	#region [ IReplayRecordable ]

	GameObject IReplayRecordable.gameObjectToRecord
	{
		get { return gameObject; }
	}

	public bool globalTransforms
	{
		get { return recordGlobalTransforms; }
	}

	#endregion

	#region [ ITordeRelReplayRecordable ]

	public string prefabId
	{
		get { return _prefabId; }
		set { _prefabId = value; }
	}

	public InstanceType instanceType
	{
		get { return _instanceType; }
	}

	#endregion

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.TryGetService(out this.replayRecording), this.TryGetService(out this.replayPlayer), this.TryGetService(out this.replayRecorder));

		this.dynamicObject = GetComponent<DynamicObject>();

		if (this.replayPlayer != null)
		{
			this.replayPlayer.PlaybackStarted += this.Deactivate;
			this.replayPlayer.Stopped += this.Activate;
		}
	}

	protected override void OnDestroyEx()
	{
		if (this.replayPlayer != null)
		{
			this.replayPlayer.PlaybackStarted -= this.Deactivate;
			this.replayPlayer.Stopped -= this.Activate;
		}

		base.OnDestroyEx();
	}

	protected override void OnEnableEx()
	{
		if (this.replayRecording != null && this.replayRecorder != null)
		{
			if (this.replayRecorder.isRecording || this.replayRecorder.isPaused)
			{
				this.MarkForRecording();
			}
			else
			{
				// Not recording yet, so it waits for the next recording start; OnDisableEx
				// unsubscribes, keeping subscriptions balanced.
				this.replayRecording.BeforeStarted += this.MarkForRecording;
			}
		}
	}

	protected override void OnDisableEx()
	{
		if (this.replayRecording != null)
		{
			this.replayRecording.BeforeStarted -= this.MarkForRecording;
		}

		if (this.isMarkedForRecording)
		{
			if (this.replayRecorder != null)
			{
				this.replayRecorder.RemoveRecordable(this);
			}

			this.isMarkedForRecording = false;
		}
	}

	private void MarkForRecording()
	{
		// The flag keeps the object from being added to the recorder twice.
		if (this.isMarkedForRecording)
		{
			return;
		}

		this.isMarkedForRecording = true;
		this.replayRecorder.AddRecordable(this);
	}

	private void Deactivate()
	{
		if (this.isDeactivatedForPlayback)
		{
			return;
		}

		// Remembers the active state so Activate can restore it.
		this.wasActiveBeforePlayback = this.gameObject.activeSelf;
		this.gameObject.SetActive(false);

		this.isDeactivatedForPlayback = true;
	}

	private void Activate()
	{
		if (!this.isDeactivatedForPlayback)
		{
			return;
		}
		
		this.isDeactivatedForPlayback = false;
		// Objects with a DynamicObject component stay inactive after playback; all others go back
		// to their state from before playback.
		this.gameObject.SetActive(this.dynamicObject == null && wasActiveBeforePlayback);
	}
}
