/*
 * Sets visibility to the bound package's isUnlocked, which is true for a package with no previous
 * package or once its stored unlocked flag is set.
 */
using System.Collections;
using TordeRel;

public class IsLevelPackageUnlockedVisibility : Visibility {
	[Injected]
	private IBinding<LevelPackage> levelPackage;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levelPackage));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levelPackage)) {
			SetVisible( levelPackage.Data.isUnlocked);
		}
	}
}
