/*
 * Passes the bound level's allUnlockItemsCollected flag to SetVisible each time OnServiceChanged
 * finds the level binding changed, once AwakeEx has obtained that binding.
 */
using System.Collections;
using TordeRel;

public class AllUnlockItemsInLevelCollectedVisibility : Visibility {
	[Injected]
	private IBinding<Level> level;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out level));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(level)) {
			SetVisible( level.Data.allUnlockItemsCollected);
		}
	}
}
