/*
 * Volume slider that ties the music volume option to the audio category named Music.
 */
using TordeRel;

public class MusicVolumeSlider : VolumeSlider
{
    override protected PlayerPreferences.Float GetOption () {
        return options.musicVolume;
    }

    override protected string GetCategoryName () {
        return "Music";
    }
}
