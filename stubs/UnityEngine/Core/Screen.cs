// Stand-in for the Unity engine: the screen, sized by the host program.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Screen size and properties; the host may set width, height and dpi (default 1280x720 at 96 dpi).</summary>
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static int sleepTimeout { get; set; }

		static Screen()
		{
			Reset();
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
		}

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			dpi = 96f;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
