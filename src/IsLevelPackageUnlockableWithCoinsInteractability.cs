/*
 * Enables or disables interaction depending on whether the bound level package can be unlocked
 * with coins, as decided by the package from the application's free-version flag and the profile's
 * premium-upgrade flag.
 */
using System.Collections;
using TordeRel;

public class IsLevelPackageUnlockableWithCoinsInteractability : Interactability
{
	[Injected]
	private Levels levels;

	[Injected]
	private IBinding<LevelPackage> levelPackage;

	private BridgeConstructorApplication bridgeConstructorApplication;

	private Profile profile;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<Levels>(out levels),
			GetService<IBinding<LevelPackage>>(out levelPackage),
			GetService<BridgeConstructorApplication>(out bridgeConstructorApplication),
			GetService<Profile>(out profile)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Re-evaluated when levels, the package binding, the application or the profile changes.
		if (HasChanged (levels, levelPackage, bridgeConstructorApplication, profile)) 
		{
			// The coin balance is not passed in; only the two version flags reach
			// IsUnlockableWithCoins.
			SetInteractable (
				levelPackage.Data.IsUnlockableWithCoins (
					bridgeConstructorApplication.isFreeVersion, 
					profile.isFreeVersionWithPremiumUpgrade
				)
			);				
		}
	}
}
