/*
 * Sets visibility to whether the Levels service currently has a selected level, testing
 * selectedLevel for null each time that service is reported changed.
 */
using System.Collections;
using TordeRel;

public class IsAnyLevelSelectedVisibility : Visibility {
	[Injected]
	private Levels levelManager;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out this.levelManager));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levelManager)) {
			SetVisible( levelManager.selectedLevel != null);
		}
	}
}
