using System;
using TordeRel;

/// <summary>
/// Edition and version of the running application, and the application pause notification.
/// </summary>
public class BridgeConstructorApplication : SingletonInitializationBehaviour<BridgeConstructorApplication>
{
	/// <summary>
	/// The free edition shows ads and sells level packages for coins; otherwise this is the full
	/// edition.
	/// </summary>
	public bool isFreeVersion;

	public string applicationVersion = "1.0";
	public string trackingVersion = "1.0";

	/// <summary>
	/// Raised with true when the application is paused and with false when it resumes.
	/// </summary>
	public event Action<bool> ApplicationPauseEvent;

	public bool isFullVersion
	{
		get { return !isFreeVersion; }
	}

	private void OnApplicationPause(bool isPaused)
	{
		if (ApplicationPauseEvent != null)
		{
			ApplicationPauseEvent(isPaused);
		}
	}
}
