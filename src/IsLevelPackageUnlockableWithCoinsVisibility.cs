using System.Collections;
using TordeRel;

/// <summary>
/// Shows its target only while the bound package can be bought with coins; recomputed when levels,
/// the package binding, the application or the profile change.
/// </summary>
public class IsLevelPackageUnlockableWithCoinsVisibility : Visibility {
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
			SetVisible( levelPackage.Data.IsUnlockableWithCoins(bridgeConstructorApplication.isFreeVersion, this.profile.isFreeVersionWithPremiumUpgrade));
		}
	}
}
