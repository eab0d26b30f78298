/*
 * Records the collision-effect colorMask as color keyframes and plays it back by setting the mask
 * from the sampled keyframe. A keyframe is appended only when Keyframes.EndsWith returns false for
 * this time and color.
 */
using ProtoBuf.UnityDataTypes;
using TordeRel.Replay.TordeRelReplay.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	public class VehicleCollisionEffectsMaterialColorReplayComponent : ReplayComponent<VehicleCollisionEffectsMaterialColor, SerializedVehicleCollisionEffectsMaterialColor>
	{
		public VehicleCollisionEffectsMaterialColorReplayComponent(VehicleCollisionEffectsMaterialColor component, SerializedVehicleCollisionEffectsMaterialColor serializedComponent,
																   float samplingInterval)
			: base(component, serializedComponent, samplingInterval)
		{
		}

		protected override void Record(float time)
		{
			Color color = this.component.colorMask;
			List<ColorKeyframe> keyframes = this.serializedComponent.colorKeyframes;

			if (!Keyframes.EndsWith(keyframes, time, color))
			{
				ColorKeyframe keyframe = new ColorKeyframe
				{
					time = time,
					value = color
				};
				keyframes.Add(keyframe);
			}
		}

		protected override void Play(float time)
		{
			// Takes the value of the left keyframe rather than a blend, so the color steps from
			// one recorded value to the next.
			this.component.SetColorMask(KeyframeSampler.Sample(this.serializedComponent.colorKeyframes, time).left.value);
		}
	}
}
