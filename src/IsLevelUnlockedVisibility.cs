/*
 * Sets visibility to the bound level's isUnlocked, which requires its package to be unlocked and
 * its previous level, if any, to be passed.
 */
using System.Collections;
using TordeRel;

public class IsLevelUnlockedVisibility : Visibility {
	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out level));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(level)) {
			SetVisible( level.Data.isUnlocked);
		}
	}
}
