// Stand-in for the Unity engine: facts about the device.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Headless host"; }
		}

		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}
	}
}
