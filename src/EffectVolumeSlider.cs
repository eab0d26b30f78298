/*
 * Volume slider that ties the effects volume option to the audio category named Default.
 */
using TordeRel;

public class EffectVolumeSlider : VolumeSlider
{
    override protected PlayerPreferences.Float GetOption () {
        return options.effectsVolume;
    }

    override protected string GetCategoryName () {
        return "Default";
    }
}
