/*
 * Keeps the menu music playing: it starts the MusicSelection menu track when the component is
 * enabled and the audio controller exists, and again whenever the music volume is set above zero.
 * PlayMenuMusic does nothing if the track is already playing, so repeated triggers never restart
 * it, and a new playback starts at a random position.
 */
using System.Collections;
using TordeRel;
using TordeRel.PlayerPreferences;
using UnityEngine;

public class MainMenuMusicPlayer : InitializationBehaviour
{
	private MusicSelection musicSelection;
	private Float musicVolume;

	protected override IEnumerable AwakeEx()
	{
		Options options;
		yield return WaitAll(base.AwakeEx(), GetService(out musicSelection), GetService(out options));
		musicVolume = options.musicVolume;
		musicVolume.Changed += OnMusicVolumeChanged;
	}

	protected override void OnDestroyEx()
	{
		// musicVolume stays null if AwakeEx never reached the subscription, and then there is
		// nothing to unsubscribe.
		if (musicVolume != null)
		{
			musicVolume.Changed -= OnMusicVolumeChanged;
		}
		base.OnDestroyEx();
	}

	private void OnMusicVolumeChanged(float volume)
	{
		if (volume > 0)
		{
			PlayMenuMusic();
		}
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		if (AudioController.DoesInstanceExist())
		{
			PlayMenuMusic();
		}
	}

	private void PlayMenuMusic()
	{
		string menuMusic = musicSelection.menuMusic;
		if (!AudioController.IsPlaying(menuMusic))
		{
			AudioObject menuMusicAudioObject = AudioController.PlayMusic(menuMusic);
			if (menuMusicAudioObject != null && menuMusicAudioObject.subItem != null)
			{
				menuMusicAudioObject.subItem.RandomStartPosition = true;
			}
		}
	}
}
