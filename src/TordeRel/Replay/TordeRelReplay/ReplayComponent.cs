/*
 * Base for the per-component replay handlers. It holds the live component, the serialized record
 * that is written during recording and read during playback, and the sampling interval. The
 * IReplayComponent Record and Play calls are forwarded to the subclass overrides. The
 * EnsureCorrectInterpolation overloads apply one rule to each keyframe type: before a new keyframe
 * is added after a long unchanged stretch, the last keyframe is restamped to one interval before
 * the new time and appended again.
 */
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf.UnityDataTypes;

namespace TordeRel.Replay.TordeRelReplay {
	public abstract class ReplayComponent<TComponent, TSerialized> : IReplayComponent where TComponent : Object {

		protected TComponent component;
		protected TSerialized serializedComponent;
		float samplingInterval;

		protected abstract void Record(float time);
		protected abstract void Play(float time);

		public ReplayComponent(TComponent component, TSerialized serializedComponent, float samplingInterval) {
			this.component = component;
			this.serializedComponent = serializedComponent;
			this.samplingInterval = samplingInterval;
		}

		void IReplayComponent.Record(float time) {
			Record(time);
		}

		void IReplayComponent.Play(float time) {
			Play(time);
		}

		/// <summary>
		/// Only a gap wider than two intervals triggers it. With interval 0.1, a last keyframe at
		/// 1.0 and time 2.0, the gap of 1.0 exceeds 0.2, so the last keyframe gets time 1.9
		/// (rounded through Float16) and is appended. At time 1.15 the gap of 0.15 leaves the list
		/// unchanged.
		/// </summary>
		protected void EnsureCorrectInterpolation(float time, List<FloatKeyframe> keyframes) {
			if (keyframes.Count == 0)
				return;
			var last = keyframes[keyframes.Count - 1];
			if (time - (float)last.time > 2f * samplingInterval) {
				last.time = (Float16)(time - samplingInterval);
				// When the restamped time is zero or less, nothing is appended.
				if ((float)last.time <= 0f)
					return;
				keyframes.Add(last);
			}
		}

		/// <summary>
		/// Same rule as the FloatKeyframe overload, applied to Vector3 keyframes.
		/// </summary>
		protected void EnsureCorrectInterpolation(float time, List<Vector3Keyframe> keyframes) {
			if (keyframes.Count == 0)
				return;
			var last = keyframes[keyframes.Count - 1];
			if (time - (float)last.time > 2f * samplingInterval) {
				last.time = (Float16)(time - samplingInterval);
				if ((float)last.time <= 0f)
					return;
				keyframes.Add(last);
			}
		}

		protected void EnsureCorrectInterpolation(float time, List<StuntsPositionKeyframe> keyframes) {
			if (keyframes.Count == 0)
				return;
			var last = keyframes[keyframes.Count - 1];
			if (time - (float)last.time > 2f * samplingInterval) {
				last.time = (Float16)(time - samplingInterval);
				if ((float)last.time <= 0f)
					return;
				keyframes.Add(last);
			}
		}

		protected void EnsureCorrectInterpolation(float time, List<QuaternionKeyframe> keyframes) {
			if (keyframes.Count == 0)
				return;
			var last = keyframes[keyframes.Count - 1];
			if (time - (float)last.time > 2f * samplingInterval) {
				last.time = (Float16)(time - samplingInterval);
				if ((float)last.time <= 0f)
					return;
				keyframes.Add(last);
			}
		}

		protected void EnsureCorrectInterpolation(float time, List<ColorKeyframe> keyframes) {
			if (keyframes.Count == 0)
				return;
			var last = keyframes[keyframes.Count - 1];
			if (time - (float)last.time > 2f * samplingInterval) {
				last.time = (Float16)(time - samplingInterval);
				if ((float)last.time <= 0f)
					return;
				keyframes.Add(last);
			}
		}
	}
}
