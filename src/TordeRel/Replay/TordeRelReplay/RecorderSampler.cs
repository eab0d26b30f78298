/*
 * Records replay tracks for a set of recordable objects, with one recorder per GameObject in each
 * object's hierarchy. Record resets the clock, builds the recorders and takes a first sample.
 * After that, LateUpdate advances an unscaled, clamped clock each frame while recording, and takes
 * a full sample whenever a sampling interval has passed. Pause and Stop only change the state, so
 * the clock stands still while not recording. Objects can be added during a recording and sampled
 * at once, and GetReplay gathers every recorder's track into a TordeRelReplay together with the
 * recording options.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;
using TordeRel;

namespace TordeRel.Replay.TordeRelReplay {

	public class RecorderSampler : MonoBehaviour {

		enum State { Stopped, Recording, Paused }

		const float maximumRecordingDuration = 150.9f;

		State state;

		/// <summary>
		/// Recording clock in seconds. Only StepTime advances it and Record resets it to zero, so
		/// it leaves out time spent paused or stopped.
		/// </summary>
		float time;
		float lastIndividualSampleTime = float.NegativeInfinity;
		/// <summary>
		/// Time of the last full sample. It starts at negative infinity so any clock value passes
		/// the interval check in LateUpdate.
		/// </summary>
		float lastFullSampleTime = float.NegativeInfinity;
		/// <summary>
		/// Frame of the last full sample. LateUpdate uses it to skip a frame that was already
		/// sampled, such as the frame Record was called in.
		/// </summary>
		int lastGrabbedFrame = -1;

		public GameObjectTrackPlayer.RecordingOptions recordingOptions;
		List<GameObjectTrackRecorder> gameObjectTrackRecorders = new List<GameObjectTrackRecorder>();

		public bool isRecording {
			get { return state == State.Recording; }
		}

		public bool isPaused {
			get { return state == State.Paused; }
		}

		public bool isStopped {
			get { return state == State.Stopped; }
		}

		public bool hasReplay {
			// True when at least one track holds a keyframe; with no recorders it is false.
			get { return gameObjectTrackRecorders.Select(g => g.gameObjectTrack).Any(t => t.hasKeyframes); }
		}

		/// <summary>
		/// Replaces any earlier recording: recorders are cleared and rebuilt, so tracks from a
		/// previous run are dropped unless GetReplay was called first. The closing Sample records
		/// everything at time zero.
		/// </summary>
		public void Record(List<IReplayRecordable> replayRecordables) {
			time = 0f;
			lastIndividualSampleTime = float.NegativeInfinity;
			lastFullSampleTime = float.NegativeInfinity;
			state = State.Recording;
			gameObjectTrackRecorders.Clear();
			foreach (var replayRecordable in replayRecordables) {
				RecursivelyAddGameObjectTracks(replayRecordable, false);
			}
			Sample();
		}

		/// <summary>
		/// Keeps the clock and the tracks, so the recorded timeline has no gap for the span spent
		/// paused.
		/// </summary>
		public void ContinueRecording() {
			state = State.Recording;
		}

		public void Pause() {
			state = State.Paused;
		}

		public void Stop() {
			state = State.Stopped;
		}

		void LateUpdate() {
			// Returning before StepTime means the frame that Record sampled does not advance the
			// clock.
			if (lastGrabbedFrame == Time.frameCount)
				return;
			if (!isRecording)
				return;
			StepTime();
			// With samplingInterval 0.1 and the last full sample at 0.30, a frame reaching 0.38
			// records nothing, and one reaching 0.41 samples and moves the mark to 0.41.
			if (time >= lastFullSampleTime + recordingOptions.samplingInterval) {
				Sample();
			}
		}

		public void StepTime() {
			// Unscaled delta ignores Time.timeScale. Clamping to Time.maximumDeltaTime keeps one
			// long frame from jumping the clock: a 0.5 s frame with a 0.333 s maximum adds 0.333.
			var dt = Time.unscaledDeltaTime;
			var maxDt = Time.maximumDeltaTime;
			if (dt > maxDt)
				dt = maxDt;
			time += dt;
		}

		public void Sample() {
			// Past the limit nothing is recorded and lastFullSampleTime stays put, so LateUpdate
			// calls Sample on every later frame and each call returns here.
			if (time > maximumRecordingDuration)
				return; // enough, stop the steady increasing of time

			foreach (var recorder in gameObjectTrackRecorders) {
				recorder.Record(time);
			}
			lastFullSampleTime = time;
			lastGrabbedFrame = Time.frameCount;
		}

		/// <summary>
		/// Throws InvalidOperationException unless the recordable also implements
		/// ITordeRelReplayRecordable. A root already held by any recorder is not added again, but
		/// it is still sampled when sampleImmediately is set.
		/// </summary>
		public void RecursivelyAddGameObjectTracks(IReplayRecordable replayRecordable, bool sampleImmediately) {
			var tordeRelReplayRecordable = replayRecordable as ITordeRelReplayRecordable;

			if (tordeRelReplayRecordable == null) {
				throw new System.InvalidOperationException("The IReplayRecordable is not implement ITordeRelReplayRecordable!");
			}

			var rootGameObject = replayRecordable.gameObjectToRecord;
			var hasBeenAdded = false;
			for (int i = 0; i < gameObjectTrackRecorders.Count; ++i) {
				if (gameObjectTrackRecorders[i].HasGameObject(rootGameObject)) {
					hasBeenAdded = true;
					break;
				}
			}
			if (!hasBeenAdded) {
				var rootTrack = AddRootGameObjectTrack(rootGameObject, tordeRelReplayRecordable);
				AddChildrenGameObjectTracks(rootGameObject, rootTrack, tordeRelReplayRecordable.globalTransforms);
			}
			if (sampleImmediately) {
				SampleImmediately(rootGameObject);
			}
		}

		/// <summary>
		/// Records, at the current clock, each recorder holding the root. It then records each
		/// recorder whose track has the matched root track as its rootTrack, which are the child
		/// tracks built by AddChildrenGameObjectTracks.
		/// </summary>
		void SampleImmediately(GameObject rootGameObject) {
			lastIndividualSampleTime = time;
			GameObjectTrackRecorder rootGameObjectTrackRecorder = null;
			for (int i = 0; i < gameObjectTrackRecorders.Count; ++i) {
				var recorder = gameObjectTrackRecorders[i];
				if (recorder.HasGameObject(rootGameObject)) {
					rootGameObjectTrackRecorder = recorder;
					rootGameObjectTrackRecorder.Record(time);
				}
			}
			for (int i = 0; i < gameObjectTrackRecorders.Count; ++i) {
				var recorder = gameObjectTrackRecorders[i];
				if (recorder.gameObjectTrack.rootTrack == rootGameObjectTrackRecorder.gameObjectTrack) {
					recorder.Record(time);
				}
			}
		}

		GameObjectTrack AddRootGameObjectTrack(GameObject rootGameObject, ITordeRelReplayRecordable tordeRelReplayRecordable) {
			var gameObjectTrack = new GameObjectTrack(tordeRelReplayRecordable.prefabId, tordeRelReplayRecordable.instanceType);
			var recorder = new GameObjectTrackRecorder(rootGameObject, gameObjectTrack, recordingOptions, tordeRelReplayRecordable.globalTransforms);
			gameObjectTrackRecorders.Add(recorder);
			return gameObjectTrack;
		}

		void AddChildrenGameObjectTracks(GameObject rootGameObject, GameObjectTrack rootTrack, bool globalTransforms) {
			// Passing true includes inactive objects; the list also contains the root itself.
			foreach (var transform in rootGameObject.GetComponentsInChildren<Transform>(true)) {
				var gameObject = transform.gameObject;
				var recordableComponent = gameObject.FindFirstComponent<ITordeRelReplayRecordable>() as Component;
				if (gameObject == rootGameObject || recordableComponent != null && recordableComponent.gameObject == gameObject)
					continue; // the root has already been done; or the GameObject is recordable on its own
				// Child tracks point to the root track, which is how SampleImmediately finds them.
				var gameObjectTrack = new GameObjectTrack(rootTrack);
				var recorder = new GameObjectTrackRecorder(gameObject, gameObjectTrack, recordingOptions, globalTransforms);
				gameObjectTrackRecorders.Add(recorder);
			}
		}

		public TordeRelReplay GetReplay() {
			// Tracks are listed in recorder order, so each root track comes before its own child
			// tracks.
			var gameObjectTracks = new List<GameObjectTrack>(gameObjectTrackRecorders.Count);
			for (int i = 0; i < gameObjectTrackRecorders.Count; ++i) {
				gameObjectTracks.Add(gameObjectTrackRecorders[i].gameObjectTrack);
			}
			var replay = new TordeRelReplay();
			replay.gameObjectTracks = gameObjectTracks;
			replay.recordingOptions = recordingOptions;
			return replay;
		}
	}
}
