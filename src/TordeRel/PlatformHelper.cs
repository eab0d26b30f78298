using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Sorts Unity's runtime platforms into the few the game tells apart.
	/// </summary>
	public static class PlatformHelper
	{
		public enum Platform
		{
			Other,
			Android,
			Ios
		}

		public static Platform GetPlatform(RuntimePlatform runtimePlatform)
		{
			switch (runtimePlatform)
			{
				case RuntimePlatform.Android:
					return Platform.Android;
				case RuntimePlatform.IPhonePlayer:
					return Platform.Ios;
				default:
					return Platform.Other;
			}
		}
	}
}
