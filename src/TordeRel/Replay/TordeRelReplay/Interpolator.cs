/*
 * Every overload maps the time to a 0..1 fraction between the pair's two keyframe times through
 * the shared Fraction helper, then blends the values with the matching Unity lerp.
 */
using ProtoBuf.UnityDataTypes;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	/// <summary>
	/// Blends the two keyframes of a pair linearly by where the time lies between them; a pair of
	/// keyframes at the same time gives the left one.
	/// </summary>
	public static class Interpolator
	{
		public static Vector3 Interpolate(SamplePair<StuntsPositionKeyframe> pair, float time)
		{
			// Vector3s are built from the separate x, y and z fields so the position can be
			// blended like the other kinds.
			var left = new Vector3(pair.left.x, pair.left.y, pair.left.z);
			var right = new Vector3(pair.right.x, pair.right.y, pair.right.z);
			return Vector3.Lerp(left, right, Fraction(pair.left.time, pair.right.time, time));
		}

		public static Quaternion Interpolate(SamplePair<QuaternionKeyframe> pair, float time)
		{
			// Slerp rather than Lerp, so the rotation moves along the arc between the two
			// orientations.
			return Quaternion.Slerp(pair.left.value, pair.right.value, Fraction(pair.left.time, pair.right.time, time));
		}

		public static Vector3 Interpolate(SamplePair<Vector3Keyframe> pair, float time)
		{
			return Vector3.Lerp(pair.left.value, pair.right.value, Fraction(pair.left.time, pair.right.time, time));
		}

		public static float Interpolate(SamplePair<FloatKeyframe> pair, float time)
		{
			return Mathf.Lerp(pair.left.value, pair.right.value, Fraction(pair.left.time, pair.right.time, time));
		}

		public static Color Interpolate(SamplePair<ColorKeyframe> pair, float time)
		{
			return Color.Lerp(pair.left.value, pair.right.value, Fraction(pair.left.time, pair.right.time, time));
		}

		static float Fraction(float leftTime, float rightTime, float time)
		{
			// InverseLerp clamps, so a time before left gives 0 and one after right gives 1; e.g.
			// left 1.0, right 1.5, time 1.2 gives 0.4.
			return leftTime == rightTime ? 0f : Mathf.InverseLerp(leftTime, rightTime, time);
		}
	}
}
