using System;
using System.Collections.Generic;
using System.Linq;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Plays a replay: makes an instance of each recorded root object from its prefab (keeping only
	/// the listed components), pairs its children with the child tracks in the order the recorder
	/// added them, and poses all of them at the current time. The time runs while playing, stops at
	/// the end (which pauses) and goes back to zero on Stop.
	/// </summary>
	public class PlayerSampler : MonoBehaviour
	{
		enum State { Stopped, Playing, Paused }

		State state;
		float currentTime;
		TordeRelReplay replay;
		GameObject instancesParent;
		readonly List<GameObjectTrackPlayer> gameObjectTrackPlayers = new List<GameObjectTrackPlayer>();

		public event Action Sampled;
		public event Action EndReached;

		public bool hasReplay
		{
			get { return replay != null && replay.hasKeyframes; }
		}

		public float duration
		{
			get { return hasReplay ? replay.lastKey : 0f; }
		}

		public float time
		{
			get { return currentTime; }
			set
			{
				currentTime = value;
				Sample();
			}
		}

		public bool isPlaying
		{
			get { return state == State.Playing; }
		}

		public bool isPaused
		{
			get { return state == State.Paused; }
		}

		public bool isStopped
		{
			get { return state == State.Stopped; }
		}

		public void Play()
		{
			state = State.Playing;
			if (instancesParent != null)
			{
				instancesParent.SetActive(true);
			}
			Sample();
		}

		public void Pause()
		{
			state = State.Paused;
			StopAudio();
		}

		/// <summary>
		/// Hides the instances, so the live objects can be seen again.
		/// </summary>
		public void Stop()
		{
			state = State.Stopped;
			currentTime = 0f;
			StopAudio();
			if (instancesParent != null)
			{
				instancesParent.SetActive(false);
			}
		}

		public void SetReplay(ReplayPrefabs replayPrefabs, List<Type> componentsToKeep, TordeRelReplay replay, ReplayAudioClips replayAudioClips)
		{
			if (instancesParent != null)
			{
				Destroy(instancesParent);
			}
			gameObjectTrackPlayers.Clear();
			this.replay = replay;
			currentTime = 0f;
			instancesParent = new GameObject(TordeRelReplayPlayer.replayInstancesParentName);
			instancesParent.SetActive(!isStopped);

			foreach (var rootTrack in replay.gameObjectTracks.Where(t => t.rootTrack == null))
			{
				var prefabIdPair = replayPrefabs.prefabIds.FirstOrDefault(p => p.id == rootTrack.prefabId);
				if (prefabIdPair == null)
				{
					Debug.LogError("No replay prefab for " + rootTrack.prefabId.Quoted());
					continue;
				}
				// Copied inactive, so none of the copy's scripts wake up before they are stripped.
				var instance = prefabIdPair.prefab.Instantiate(name: prefabIdPair.prefab.name, active: InstiantiateActive.AlwaysDeactivate);
				instance.transform.parent = instancesParent.transform;
				var children = GetRecordedChildren(instance);
				var childTracks = replay.gameObjectTracks.Where(t => t.rootTrack == rootTrack).ToList();
				StripComponents(instance, componentsToKeep);
				gameObjectTrackPlayers.Add(new GameObjectTrackPlayer(instance, rootTrack, replay.recordingOptions, replayAudioClips));
				for (int i = 0; i < Mathf.Min(children.Count, childTracks.Count); ++i)
				{
					gameObjectTrackPlayers.Add(new GameObjectTrackPlayer(children[i], childTracks[i], replay.recordingOptions, replayAudioClips));
				}
			}
			// Stopped, the copies are hidden and their scripts not awake yet: Play poses them.
			if (!isStopped)
			{
				Sample();
			}
		}

		/// <summary>
		/// The children as RecorderSampler.AddChildrenGameObjectTracks takes them.
		/// </summary>
		static List<GameObject> GetRecordedChildren(GameObject root)
		{
			var children = new List<GameObject>();
			foreach (var transform in root.GetComponentsInChildren<Transform>(true))
			{
				var gameObject = transform.gameObject;
				var recordableComponent = gameObject.FindFirstComponent<ITordeRelReplayRecordable>() as Component;
				if (gameObject == root || recordableComponent != null && recordableComponent.gameObject == gameObject)
					continue;
				children.Add(gameObject);
			}
			return children;
		}

		static void StripComponents(GameObject instance, List<Type> componentsToKeep)
		{
			foreach (var component in instance.GetComponentsInChildren<Component>(true))
			{
				if (!componentsToKeep.Any(type => type.IsInstanceOfType(component)))
				{
					DestroyImmediate(component);
				}
			}
			instance.SetActive(true);
		}

		void Update()
		{
			if (!isPlaying)
				return;
			currentTime += Time.deltaTime;
			if (currentTime >= duration)
			{
				currentTime = duration;
				Sample();
				Pause();
				if (EndReached != null)
				{
					EndReached();
				}
				return;
			}
			Sample();
		}

		void Sample()
		{
			if (!hasReplay)
				return;
			foreach (var gameObjectTrackPlayer in gameObjectTrackPlayers)
			{
				gameObjectTrackPlayer.Play(currentTime);
			}
			if (Sampled != null)
			{
				Sampled();
			}
		}

		void StopAudio()
		{
			foreach (var gameObjectTrackPlayer in gameObjectTrackPlayers)
			{
				gameObjectTrackPlayer.StopAudio();
			}
		}
	}
}
