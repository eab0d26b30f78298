// Stand-in for the third-party audio toolkit plug-in: a started sound that holds its settings; nothing is heard.

/// <summary>
/// One started sound of an audio id. It plays until it or its id is stopped.
/// </summary>
public class AudioObject
{
	private readonly AudioController controller;

	public readonly string audioID;
	public readonly AudioSubItem subItem = new AudioSubItem();
	public float volume = 1f;
	public float pitch = 1f;

	public bool isPlaying { get; private set; }

	internal AudioObject(string audioID)
	{
		controller = AudioController.Instance;
		this.audioID = audioID;
		isPlaying = true;
	}

	public void Stop()
	{
		if (!isPlaying)
		{
			return;
		}
		isPlaying = false;
		controller.Remove(this);
	}
}

/// <summary>The settings of one sound of an audio item.</summary>
public class AudioSubItem
{
	public bool RandomStartPosition;
}
