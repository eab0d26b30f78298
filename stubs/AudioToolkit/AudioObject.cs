// Stand-in for the third-party audio toolkit plug-in: a started sound that holds its settings; nothing is heard.
using UnityEngine;

/// <summary>
/// One started sound of an audio id. It plays until it or its id is stopped, or until its length
/// has passed on the unscaled clock.
/// </summary>
public class AudioObject
{
	private readonly AudioController controller;
	private readonly float end;
	private bool stopped;

	public readonly string audioID;
	public readonly AudioSubItem subItem = new AudioSubItem();
	public float volume = 1f;
	public float pitch = 1f;

	public bool isPlaying
	{
		get { return !stopped && Time.unscaledTime < end; }
	}

	internal AudioObject(string audioID, float length)
	{
		controller = AudioController.Instance;
		this.audioID = audioID;
		end = Time.unscaledTime + length;
	}

	public void Stop()
	{
		if (stopped)
		{
			return;
		}
		stopped = true;
		controller.Remove(this);
	}
}

/// <summary>The settings of one sound of an audio item.</summary>
public class AudioSubItem
{
	public bool RandomStartPosition;
}
