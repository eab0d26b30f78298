using UnityEngine;

/// <summary>
/// Holds the application's audio while a fullscreen ad covers it.
/// </summary>
public static class ApplicationPauser
{
	/// <summary>Lets the game be heard again when unpauseAudio is set.</summary>
	public static void Unpause(bool unpauseAudio)
	{
		if (unpauseAudio)
		{
			AudioListener.pause = false;
		}
	}
}
