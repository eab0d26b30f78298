/*
 * Creates the preference-backed options and, once the audio controller is available, applies the
 * stored music and effects volumes to its "Music" and "Default" categories. _isTutorialEnabled
 * mirrors isTutorialEnabled for the cheat GUI and is updated alongside it.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.PlayerPreferences;
using UnityEngine;

public class Options : InitializationBehaviour
{
	public Bool isAutomaticVideoRecordingEnabled;
	public Bool isTutorialEnabled;
	public Float musicVolume;
	public Float effectsVolume;

	[CheatGuiDisplayable(true, true)]
	public bool _isTutorialEnabled { get; set; }

    private AudioController audioController;

	protected override IEnumerable AwakeEx()
	{
		isAutomaticVideoRecordingEnabled = new Bool("isAutomaticVideoRecordingEnabled", false);
		isTutorialEnabled = new Bool("isTutorialEnabled", false);
		musicVolume = new Float("musicVolume", 0.2f);
		effectsVolume = new Float("effectsVolume", 1.0f);

        // The tutorial flag is set to true on every Awake, whatever value it held after
        // construction.
        isTutorialEnabled.value = true;
		_isTutorialEnabled = isTutorialEnabled.value;

		yield return WaitAll(base.AwakeEx(), GetService(out audioController));
		// First throws if either category name is absent from the audio controller.
		audioController.AudioCategories.First(a => a.Name == "Music").Volume = musicVolume.value;
		audioController.AudioCategories.First(a => a.Name == "Default").Volume = effectsVolume.value;
	}

	[CheatGuiInvokable(true, true)]
	public void ToggleTutorial()
	{
		isTutorialEnabled.value = !isTutorialEnabled.value;
		_isTutorialEnabled = isTutorialEnabled.value;
		if (isTutorialEnabled.value)
		{
			Debug.Log("Tutorial enabled");
		}
		else
		{
			Debug.Log("Tutorial disabled");
		}
	}
}
