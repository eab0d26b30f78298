/*
 * Buys the bound level package with coins when clicked: if a package is bound, the profile holds
 * at least its cost and the package is still locked, it reports the package's first level to the
 * stunts tracker, unlocks the package, subtracts the cost and writes the re-serialized profile to
 * storage.
 */
using System.Collections;
using TordeRel;

public class BuyLevelPackageButton : Button
{
	[Injected]
	private IBinding<LevelPackage> levelPackageBinding;

	[Injected]
	private Profile profile;

	private ProfileSerializer profileSerializer;
	private ProfileStorage profileStorage;
	private StuntsTracker stuntsTracker;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll (
			base.AwakeEx(),
			GetService<IBinding<LevelPackage>>(out levelPackageBinding),
			GetService<Profile>(out profile),
			GetService<ProfileSerializer>(out profileSerializer),
			GetService<ProfileStorage>(out profileStorage),
			GetService<StuntsTracker>(out stuntsTracker)
		);
	}

	protected override void OnClicked()
	{
		if(levelPackageBinding.IsBound)
		{
			var levelPackage = levelPackageBinding.Data;
			int cost = levelPackage.configuration.cost;
			if (profile.coins >= cost)
			{
                if (!levelPackage.isUnlocked)
                {
					stuntsTracker.TrackLevelUnlocked(levelPackage.levels[0]);

                    levelPackage.Unlock();

                    profile.coins -= cost;

                    byte[] bytes;
                    // Storage is written only when serialization succeeds; on failure the reduced
                    // coin count stays in memory only.
                    if (profile.Serialize(profileSerializer, out bytes))
					{
						profileStorage.Write(bytes);
					}
                }
			}
		}
	}
}
