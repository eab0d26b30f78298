/*
 * Sets visibility from the bound package's IsUnlockableWithoutCoins. It is re-evaluated when the
 * levels, the package binding, the application or the profile is reported changed.
 */
using System.Collections;
using TordeRel;

public class IsLevelPackageUnlockableWithoutCoinsVisibility : Visibility {
	[Injected]
	private Levels levels;
	[Injected]
	private IBinding<LevelPackage> levelPackage;
	private BridgeConstructorApplication bridgeConstructorApplication;
	private Profile profile;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levels), GetService( out levelPackage), GetService( out bridgeConstructorApplication), GetService( out profile));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levels, levelPackage, bridgeConstructorApplication, profile)) {
			// Yields false for a free version without the premium upgrade. Otherwise it is true
			// only when there is no previous package or every level of it is passed.
			SetVisible( levelPackage.Data.IsUnlockableWithoutCoins(levels.collectedUnlockItems, levels.globalScore, bridgeConstructorApplication.isFreeVersion, this.profile.isFreeVersionWithPremiumUpgrade));
		}
	}
}
