// Stand-in for the third-party audio toolkit plug-in: the controller keeps which audio ids play; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one audio controller of the scene, registered in Awake and cleared in OnDestroy. Play and
/// PlayMusic start an AudioObject for any id. Music plays until Stop of its id or the next PlayMusic;
/// a sound that Play starts plays until Stop too when its category's item of the id loops, else it
/// ends by itself after the item's clip, at once without one. Without a controller Play returns
/// null, IsPlaying false, and Stop does nothing.
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController>
{
	/// <summary>Set by the host before Awake, as the inspector would.</summary>
	public AudioCategory[] AudioCategories = new AudioCategory[0];

	private readonly List<AudioObject> playing = new List<AudioObject>();
	private AudioObject currentMusic;

	protected override void OnDestroy()
	{
		StopAll();
		base.OnDestroy();
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, null);
	}

	/// <summary>The parent is where the sound would be placed; here it is ignored.</summary>
	public static AudioObject Play(string audioID, Transform parentObj)
	{
		if (!DoesInstanceExist())
		{
			return null;
		}
		return Instance.Begin(audioID, Instance.Length(audioID));
	}

	private AudioObject Begin(string audioID, float length)
	{
		playing.RemoveAll(a => !a.isPlaying);
		AudioObject audioObject = new AudioObject(audioID, length);
		playing.Add(audioObject);
		return audioObject;
	}

	/// <summary>How long a sound of the id plays: its item's clip length, for ever when the item loops.</summary>
	private float Length(string audioID)
	{
		foreach (AudioCategory category in AudioCategories)
		{
			foreach (AudioItem item in category.AudioItems)
			{
				if (item.Name == audioID)
				{
					return item.Loop ? float.PositiveInfinity : item.Clip != null ? item.Clip.length : 0f;
				}
			}
		}
		return 0f;
	}

	/// <summary>Stops the music that played before and starts this one.</summary>
	public static AudioObject PlayMusic(string audioID)
	{
		if (!DoesInstanceExist())
		{
			return null;
		}
		if (Instance.currentMusic != null)
		{
			Instance.currentMusic.Stop();
		}
		Instance.currentMusic = Instance.Begin(audioID, float.PositiveInfinity);
		return Instance.currentMusic;
	}

	/// <summary>Stops every playing object of the id.</summary>
	public static bool Stop(string audioID)
	{
		if (!DoesInstanceExist())
		{
			return false;
		}
		bool found = false;
		foreach (AudioObject audioObject in Instance.playing.ToArray())
		{
			if (audioObject.audioID == audioID && audioObject.isPlaying)
			{
				audioObject.Stop();
				found = true;
			}
		}
		return found;
	}

	public static bool IsPlaying(string audioID)
	{
		return DoesInstanceExist() && Instance.playing.Exists(a => a.audioID == audioID && a.isPlaying);
	}

	private void StopAll()
	{
		foreach (AudioObject audioObject in playing.ToArray())
		{
			audioObject.Stop();
		}
	}

	internal void Remove(AudioObject audioObject)
	{
		playing.Remove(audioObject);
		if (currentMusic == audioObject)
		{
			currentMusic = null;
		}
	}
}
