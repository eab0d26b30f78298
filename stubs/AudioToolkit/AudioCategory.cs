// Stand-in for the third-party audio toolkit plug-in: a named group of sounds with a volume, and its sounds.
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float Volume = 1f;
	public AudioItem[] AudioItems = new AudioItem[0];
}

/// <summary>The sound of an audio id: its clip, and whether it loops.</summary>
public class AudioItem
{
	public string Name;
	public AudioClip Clip;
	public bool Loop;
}
