// Stand-in for the Unity engine: pseudo-random numbers, backed by System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random s_Random = new System.Random(Environment.TickCount);

		/// <summary>Random float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
		}

		/// <summary>Random float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>Random int in [min, max): max is excluded (returns min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_Random.Next(min, max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				// Uniform in volume: random direction, radius with cube-root distribution.
				return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = Range(0f, 2f * Mathf.PI);
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}
	}
}
