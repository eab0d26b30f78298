namespace TordeRel.AdProvider
{
	/// <summary>
	/// Shows the ads of the ad implementations on its GameObject. Its statics are safe to call when no
	/// AdProvider exists: then no ad is shown.
	/// </summary>
	public class AdProvider : SingletonMonoBehaviour<AdProvider>
	{
		public static void ShowFullscreenAd(AdLocation location)
		{
			if (!DoesInstanceExist())
			{
				return;
			}
			UnityEngine.Debug.Log("Fullscreen ad requested at " + location);
		}
	}
}
