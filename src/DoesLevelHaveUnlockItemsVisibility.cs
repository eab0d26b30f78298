/*
 * Passes the bound level's hasUnlockItems flag to SetVisible whenever OnServiceChanged finds the
 * level binding changed. The flag is true when its configuration lists more than zero unlock
 * items.
 */
using System.Collections;
using TordeRel;

public class DoesLevelHaveUnlockItemsVisibility : Visibility {
	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out level));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(level)) {
			SetVisible( level.Data.hasUnlockItems);
		}
	}
}
