/*
 * Samples one live object into its GameObjectTrack each time Record is called with the current
 * time. The constructor writes the globalTransforms flag onto the track and builds a
 * ReplayComponents set whose entries each record their own keyframes. HasGameObject tells whether
 * this recorder is the one made for a given object.
 */
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Records one object into its track; once the object is destroyed, the track records it as
	/// inactive.
	/// </summary>
	public class GameObjectTrackRecorder
	{
		readonly GameObject gameObject;
		readonly ReplayComponents replayComponents;

		public GameObjectTrack gameObjectTrack { get; private set; }

		public GameObjectTrackRecorder(GameObject gameObject, GameObjectTrack gameObjectTrack, GameObjectTrackPlayer.RecordingOptions recordingOptions, bool globalTransforms)
		{
			this.gameObject = gameObject;
			this.gameObjectTrack = gameObjectTrack;
			// The flag is stored on the track so it is serialized with it, and the same value is
			// also handed to ReplayComponents.
			gameObjectTrack.globalTransforms = globalTransforms;
			replayComponents = new ReplayComponents(gameObject, gameObjectTrack, recordingOptions, globalTransforms, null);
		}

		public bool HasGameObject(GameObject gameObject)
		{
			return this.gameObject == gameObject;
		}

		public void Record(float time)
		{
			// Unity's overloaded == makes a destroyed object compare equal to null, so this branch
			// takes over once the object is gone.
			if (gameObject == null)
			{
				var isActiveKeyframes = gameObjectTrack.gameObject.isActiveKeyframes;
				if (!isActiveKeyframes.EndsWith(time, false))
				{
					isActiveKeyframes.Add(new BooleanKeyframe { time = time, value = false });
				}
				return;
			}
			foreach (var replayComponent in replayComponents.replayComponents)
			{
				replayComponent.Record(time);
			}
		}
	}
}
