/*
 * On click, unlocks the bound package if it is still locked, after first reporting the package's
 * first level to the stunts tracker.
 */
using System.Collections;
using TordeRel;

public class UnlockLevelPackageButton : Button {
	[Injected]
	private IBinding<LevelPackage> levelPackageBinding;
	private StuntsTracker stuntsTracker;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levelPackageBinding), GetService( out stuntsTracker));
	}

	protected override void OnClicked() {
		// An unbound click does nothing, and a package that already counts as unlocked is neither
		// reported nor changed.
		if (!this.levelPackageBinding.IsBound) {
			return;
		}
		LevelPackage levelPackage = levelPackageBinding.Data;
		if (!levelPackage.isUnlocked) {
			stuntsTracker.TrackLevelUnlocked(levelPackage.levels[0]);
			levelPackage.Unlock();
		}
	}
}
