/*
 * Shows its object only while the automatic video recording option is enabled, checking the option
 * every frame in Update once the Options service has been obtained.
 */
using System.Collections;
using TordeRel;

public class IsAutomaticVideoRecordingEnabledVisibility : Visibility
{
    private Options options;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out options)
		);
	}

    void Update() {
        SetVisible(options.isAutomaticVideoRecordingEnabled.value);
    }
}
