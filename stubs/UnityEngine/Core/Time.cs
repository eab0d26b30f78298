// Stand-in for the Unity engine: game time, advanced by Host.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue;
		internal static float deltaTimeValue;
		internal static float fixedTimeValue;
		internal static float unscaledTimeValue;
		internal static float unscaledDeltaTimeValue;
		internal static float realtimeValue;
		internal static int frameCountValue;

		/// <summary>True while FixedUpdate runs: time and deltaTime then give the fixed step's values, as in Unity.</summary>
		internal static bool inFixedStep;

		static float timeScaleValue = 1f;
		static float fixedDeltaTimeValue = 0.02f;
		static float maximumDeltaTimeValue = 1f / 3f;

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTimeValue : deltaTimeValue; }
		}

		public static float fixedTime
		{
			get { return fixedTimeValue; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedDeltaTimeValue; }
			set { fixedDeltaTimeValue = Mathf.Max(value, 0.0001f); }
		}

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = Mathf.Max(value, 0f); }
		}

		public static float maximumDeltaTime
		{
			get { return maximumDeltaTimeValue; }
			set { maximumDeltaTimeValue = value; }
		}

		public static float unscaledTime
		{
			get { return unscaledTimeValue; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDeltaTimeValue; }
		}

		/// <summary>Seconds of host time since the start (the sum of the frames' durations, not the wall clock).</summary>
		public static float realtimeSinceStartup
		{
			get { return realtimeValue; }
		}

		public static int frameCount
		{
			get { return frameCountValue; }
		}

		internal static void Reset()
		{
			timeValue = 0f;
			deltaTimeValue = 0f;
			fixedTimeValue = 0f;
			unscaledTimeValue = 0f;
			unscaledDeltaTimeValue = 0f;
			realtimeValue = 0f;
			frameCountValue = 0;
			inFixedStep = false;
			timeScaleValue = 1f;
			fixedDeltaTimeValue = 0.02f;
			maximumDeltaTimeValue = 1f / 3f;
		}
	}
}
