// Stand-in for the Everyplay video recording and sharing plug-in: these machines cannot record, so it reports no
// support and records nothing; Show only notes that its interface was asked for.
using System;
using System.Collections.Generic;

public static class Everyplay
{
	public static event Action<bool> ReadyForRecording;
	public static event Action RecordingStarted;
	public static event Action RecordingStopped;
	public static event Action<int> UploadDidStart;
	public static event Action<int> UploadDidComplete;

	public static int timesShown { get; private set; }

	public static bool IsSupported()
	{
		return false;
	}

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static void SetDisableSingleCoreDevices(bool disable)
	{
	}

	public static void StartRecording()
	{
	}

	public static void ResumeRecording()
	{
	}

	public static void PauseRecording()
	{
	}

	public static void StopRecording()
	{
	}

	public static void ShowSharingModal()
	{
		timesShown++;
	}

	public static void Show()
	{
		timesShown++;
	}

	public static void SetMetadata(Dictionary<string, object> data)
	{
	}
}
