/*
 * Holds the names of the current build and drive tracks and advances both playlists together on
 * each SwitchToNextMusicTrack call. Until the first call, both names are empty strings.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class MusicSelection : InitializationBehaviour
{
	public string currentBuildMusic;
	public string currentDriveMusic;
	public string lastPlayedMusic;

	private string[] driveMusicTracks = {"Drive_Music_1", "Drive_Music_2"};
	private string[] buildMusicTracks = {"Build_Music_1", "Build_Music_2", "Menu_Music"};

	public string menuMusic = "Menu_Music";

	private int currentDriveMusicIndex;
	private int currentBuildMusicIndex;

	protected override IEnumerable AwakeEx()
	{
		// -1 marks "no track yet", so the first switch selects index 0 of each list instead of 1.
		currentBuildMusicIndex = -1;
		currentDriveMusicIndex = -1;
		currentDriveMusic = string.Empty;
		currentBuildMusic = string.Empty;
		lastPlayedMusic = string.Empty;
		return base.AwakeEx();
	}

	public void SwitchToNextMusicTrack()
	{
		if (currentBuildMusicIndex == -1)
		{
			currentBuildMusicIndex = 0;
		}
		else
		{
			// The indices wrap independently: with three build tracks the sequence is 0, 1, 2, 0,
			// and with two drive tracks it is 0, 1, 0, 1.
			currentBuildMusicIndex = (currentBuildMusicIndex + 1)%buildMusicTracks.Length;
		}
		if (currentDriveMusicIndex == -1)
		{
			currentDriveMusicIndex = 0;
		}
		else
		{
			currentDriveMusicIndex = (currentDriveMusicIndex + 1)%driveMusicTracks.Length;
		}
		currentDriveMusic = driveMusicTracks[currentDriveMusicIndex];
		currentBuildMusic = buildMusicTracks[currentBuildMusicIndex];
	}
}
