/*
 * Sets visibility to the bound level's stored isPassed flag whenever OnServiceChanged finds the
 * level binding changed.
 */
using System.Collections;
using TordeRel;

public class IsLevelPassedVisibility : Visibility {
	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out this.level));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(level)) {
			SetVisible( level.Data.isPassed);
		}
	}
}
