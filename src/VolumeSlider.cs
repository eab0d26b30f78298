/*
 * Base class for sliders that control the volume of one audio category; subclasses supply the
 * category name and the stored float option. After the services arrive, it finds the
 * AudioController category with that name. Option changes push the stored value into the category
 * and the slider, and slider moves write back into the option and the category.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine.UI;

public abstract class VolumeSlider : InitializationBehaviour
{
	private AudioController audioController;
	protected Options options;
    private AudioCategory controllerAudioCategory;
    private Slider audioSlider;
    private PlayerPreferences.Float volumeOption;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx (),
			GetService(out audioController),
			GetService(out options)
		);
        // First throws InvalidOperationException if no audio category has the name that
        // GetCategoryName returns.
        controllerAudioCategory = audioController.AudioCategories.First(a => a.Name == GetCategoryName());
        volumeOption = GetOption();
        audioSlider = GetComponent<Slider>();
	}

    protected override void OnServiceChanged ()
    {
        base.OnServiceChanged ();
        if (HasChanged(options)) {
            UpdateVolumeFromOptions();
        }
    }

    void UpdateVolumeFromOptions() {
        controllerAudioCategory.Volume = volumeOption.value;
        audioSlider.value = volumeOption.value;
    }

    public void OnSliderValueChanged() {
        // Slider events that arrive before AwakeEx has found the category are ignored.
        // volumeOption is assigned right after the category, so it is set whenever this check
        // passes.
        if (controllerAudioCategory != null)
        {
            volumeOption.value = audioSlider.value;
            controllerAudioCategory.Volume = audioSlider.value;
        }
    }


    protected abstract PlayerPreferences.Float GetOption();
    protected abstract string GetCategoryName();

}
