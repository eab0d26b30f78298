using System;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Poses one replay instance from its track.
	/// </summary>
	public class GameObjectTrackPlayer
	{
		/// <summary>
		/// How often the recorder samples (seconds), and how much a value must change before a new
		/// keyframe is written.
		/// </summary>
		[Serializable]
		public class RecordingOptions
		{
			public float samplingInterval = 0.1f;
			public float positionTolerance = 0.01f;
			public float rotationTolerance = 0.01f;
			public float scaleTolerance = 0.01f;
			public float skinnedMeshWeightTolerance = 1f;
		}

		readonly ReplayComponents replayComponents;

		public GameObjectTrackPlayer(GameObject instance, GameObjectTrack gameObjectTrack, RecordingOptions recordingOptions, ReplayAudioClips replayAudioClips)
		{
			replayComponents = new ReplayComponents(instance, gameObjectTrack, recordingOptions, gameObjectTrack.globalTransforms, replayAudioClips);
		}

		public void Play(float time)
		{
			foreach (var replayComponent in replayComponents.replayComponents)
			{
				replayComponent.Play(time);
			}
		}

		/// <summary>
		/// Silences the instance's sounds, which play on by themselves otherwise.
		/// </summary>
		public void StopAudio()
		{
			foreach (var replayComponent in replayComponents.replayComponents)
			{
				var audioSourceReplayComponent = replayComponent as AudioSourceReplayComponent;
				if (audioSourceReplayComponent != null)
				{
					audioSourceReplayComponent.StopAudio();
				}
			}
		}
	}
}
