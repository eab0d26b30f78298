/*
 * Shows its target only while the profile has at least as many coins as the bound level package
 * costs, re-checking when the binding or the profile changes.
 */
using System.Collections;
using TordeRel;

public class IsLevelPackageBuyableVisibility : Visibility
{
	[Injected]
	private IBinding<LevelPackage> levelPackageBinding;

	[Injected]
	private Profile profile;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<IBinding<LevelPackage>>(out levelPackageBinding),
			GetService<Profile>(out profile)
		);
	}

	#region Overrides

	/// <summary>
	/// The the service has changed.
	/// </summary>
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged ();

		if (HasChanged (levelPackageBinding, profile)) 
		{
			LevelPackage levelPackage = levelPackageBinding.Data;
			int cost = levelPackage.configuration.cost;
		
			// For cost 100, 100 coins show it and 99 hide it; whether the package is already
			// unlocked is not considered.
			SetVisible (profile.coins >= cost);
		}
	}

	#endregion
}
