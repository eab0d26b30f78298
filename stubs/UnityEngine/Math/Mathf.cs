// Stand-in for the Unity engine: float math helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		/// <summary>Smallest positive float (denormals included), as in Unity on desktop.</summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		/// <summary>Rounds to the nearest integer; halves go to the even one, as in Unity.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Max(params float[] values)
		{
			if (values.Length == 0)
			{
				return 0f;
			}
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
			{
				return 0f;
			}
			return Clamp01((value - a) / (b - a));
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		/// <summary>Shortest signed difference from current to target, in degrees (-180..180].</summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return delta;
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		/// <summary>Critically damped spring towards target (closed-form approximation of exp).</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float xo = omega * deltaTime;
			float exp = 1f / (1f + xo + 0.48f * xo * xo + 0.235f * xo * xo * xo);
			float originalTarget = target;
			float maxChange = maxSpeed * smoothTime;
			float change = Clamp(current - target, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			// Do not overshoot the target.
			if (originalTarget - current > 0f == output > originalTarget)
			{
				output = originalTarget;
				currentVelocity = (output - originalTarget) / deltaTime;
			}
			return output;
		}

		/// <summary>Equal within a small tolerance relative to the larger magnitude, as in Unity.</summary>
		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}
	}
}
