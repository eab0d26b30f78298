// Stand-in for the Unity engine: the selected graphics quality level, which the host may set.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}
}
