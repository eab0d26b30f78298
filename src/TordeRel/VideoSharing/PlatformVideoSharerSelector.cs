using UnityEngine;

namespace TordeRel.VideoSharing
{
	/// <summary>
	/// Chooses the Everyplay sharer where the platform supports it, else the dummy sharer.
	/// </summary>
	public class PlatformVideoSharerSelector : VideoSharerSelector
	{
		[SerializeField]
		EveryplayVideoSharer everyplayVideoSharer;

		[SerializeField]
		DummyVideoSharer dummyVideoSharer;

		public override IVideoSharer GetVideoSharer()
		{
			IVideoSharer everyplay = everyplayVideoSharer;
			if (everyplay != null && everyplay.isSupportedPlatform)
			{
				return everyplay;
			}
			return dummyVideoSharer;
		}
	}
}
