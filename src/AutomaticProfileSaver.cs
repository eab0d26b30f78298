using System.Collections;
using TordeRel;

/// <summary>
/// Writes the profile to storage whenever the profile or the level progress changes, and on
/// request.
/// </summary>
public class AutomaticProfileSaver : InitializationBehaviour
{
	private Profile profile;
	private ProfileSerializer profileSerializer;
	private ProfileStorage profileStorage;
	private Levels levels;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(out profile),
			GetService(out profileSerializer),
			GetService(out profileStorage),
			GetService(out levels)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Package unlocks, level results, savegame lists, the premium flag and tutorial states
		// have no explicit write of their own.
		if (HasChanged(profile, levels))
		{
			Write();
		}
	}

	public void Write()
	{
		byte[] data;
		if (profile.Serialize(profileSerializer, out data))
		{
			profileStorage.Write(data);
		}
	}
}
