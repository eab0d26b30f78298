/*
 * Marks the selected entry. It is visible only while the Levels service's selectedLevel equals the
 * Level held by the binding, and it is rechecked when either of them changes.
 */
using System.Collections;
using TordeRel;

public class IsLevelSelectedVisibility : Visibility {
	[Injected]
	private Levels levels;
	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out this.levels), GetService( out this.level));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levels, level)) {
			SetVisible( levels.selectedLevel == level.Data);
		}
	}
}
