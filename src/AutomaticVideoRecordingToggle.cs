/*
 * Keeps a UI Toggle and the automatic video recording option in step. After the Options service is
 * obtained, the toggle is set from the option, and OnValueChanged writes the toggle's state back
 * into it.
 */
using System.Collections;
using TordeRel;
using UnityEngine.UI;

public class AutomaticVideoRecordingToggle : InitializationBehaviour
{
    private Toggle toggle;
	private Options options;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out options)
		);
        toggle = GetComponent<Toggle>();
        toggle.isOn = options.isAutomaticVideoRecordingEnabled.value;
	}

	public void OnValueChanged () {
        options.isAutomaticVideoRecordingEnabled.value = toggle.isOn;
    }
}
