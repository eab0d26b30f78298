/*
 * Holds the player's saved data in one SerializedProfile and exposes it through properties that
 * call SetChanged on every write. The data is read once during initialisation, after both storage
 * and serializer services are available. If reading or decoding fails, the empty default is kept.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

/// <summary>
/// The player's progress: coins, edition upgrade, tutorial states, level and package progress and
/// lifetime statistics. Read from storage while it initialises; a missing or unreadable profile
/// starts empty. Every change raises Changed.
/// </summary>
public class Profile : InitializationBehaviour
{
	private ProfileStorage profileStorage;
	private ProfileSerializer profileSerializer;

	private SerializedProfile data = new SerializedProfile();

	public IEnumerable<SerializedLevelPackage> serializedLevelPackages
	{
		get { return data.serializedLevelPackages; }
	}

	public IEnumerable<SerializedLevel> serializedLevels
	{
		get { return data.serializedLevels; }
	}

	public Statistics statistics
	{
		// Returns the shared Statistics object; changes made through it raise its own events, not
		// this profile's SetChanged.
		get { return data.statistics; }
	}

	public int coins
	{
		get { return data.coins; }
		set
		{
			data.coins = value;
			SetChanged();
		}
	}

	public int coinsPurchased
	{
		get { return data.coinsPurchased; }
		set
		{
			data.coinsPurchased = value;
			SetChanged();
		}
	}

	public int coinPackagesPurchased
	{
		get { return data.coinPackagesPurchased; }
		set
		{
			data.coinPackagesPurchased = value;
			SetChanged();
		}
	}

	public int offerwallReceivedCount
	{
		get { return data.offerwallReceivedCount; }
		set
		{
			data.offerwallReceivedCount = value;
			SetChanged();
		}
	}

	public int totalOfferwallCoins
	{
		get { return data.totalOfferwallCoins; }
		set
		{
			data.totalOfferwallCoins = value;
			SetChanged();
		}
	}

	public bool isFreeVersionWithPremiumUpgrade
	{
		get { return data.isFreeVersionWithPremiumUpgrade; }
		set
		{
			data.isFreeVersionWithPremiumUpgrade = value;
			SetChanged();
		}
	}

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out profileStorage),
			GetService(out profileSerializer)
		);

		byte[] bytes;
		SerializedProfile storedData;
		// If either step fails, data keeps its empty default, so a missing or corrupt profile does
		// not stop initialisation.
		if (profileStorage.TryRead(out bytes) && profileSerializer.Deserialize(bytes, out storedData))
		{
			data = storedData;
		}
	}

	public void AddLevelPackage(SerializedLevelPackage serializedLevelPackage)
	{
		data.serializedLevelPackages.Add(serializedLevelPackage);
		SetChanged();
	}

	public void AddLevel(SerializedLevel serializedLevel)
	{
		data.serializedLevels.Add(serializedLevel);
		SetChanged();
	}

	public bool HasTutorialState(string label)
	{
		// True for a label stored as unfinished too; IsTutorialFinished answers false for an
		// unknown label.
		return data.tutorialStates.ContainsKey(label);
	}

	public bool IsTutorialFinished(string label)
	{
		bool finished;
		return data.tutorialStates.TryGetValue(label, out finished) && finished;
	}

	public void SetTutorialState(string label, bool finished)
	{
		// Overwrites any earlier state of the label.
		data.tutorialStates[label] = finished;
		SetChanged();
	}

	public bool Serialize(ProfileSerializer serializer, out byte[] bytes)
	{
		// Uses the serializer passed in, not the one obtained at start-up.
		return serializer.Serialize(data, out bytes);
	}
}
