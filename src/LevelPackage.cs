/*
 * Runtime model of one level package: a read-only configuration plus a SerializedLevelPackage
 * record that holds the unlocked flag, with its levels and neighbour links as public fields.
 * Unlock-item totals are summed over the levels on every read. The unlock checks combine the
 * previous package's completion with free-version flags supplied by the caller.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel;

public class LevelPackage : DependencyObject {
	private readonly SerializedLevelPackage serializedLevelPackage;

	public readonly LevelPackageConfiguration configuration;

	public List<Level> levels = new List<Level>();

	/// <summary>
	/// Records whose collected items count toward collectedUnlockItems but whose configured items
	/// are absent from totalUnlockItems. Because of this, areAllUnlockItemsCollected can hold
	/// before every listed level is complete.
	/// </summary>
	public List<SerializedLevel> obsoleteSerializedLevels = new List<SerializedLevel>();

	public LevelPackage previous;

	public LevelPackage next;

	public int index;

	public LevelPackage (
		LevelPackageConfiguration configuration,
		SerializedLevelPackage serializedLevelPackage
	) {
		this.configuration = configuration;
		this.serializedLevelPackage = serializedLevelPackage;
	}

	public bool isUnlocked {
		get {
			// A package with no previous package counts as unlocked whatever its stored flag says.
			return previous == null || serializedLevelPackage.isUnlocked;
		}
	}

	public bool areAllUnlockItemsCollected {
		get {
			return collectedUnlockItems >= totalUnlockItems;
		}
	}

	public int totalUnlockItems {
		get {
			int count = 0;
			for (int index = 0; index < levels.Count; index++) {
				Level level = levels[index];
				count += level.configuration.unlockItems;
			}
			return count;
		}
	}

	public int collectedUnlockItems {
		get {
			int count = 0;
			for (int index = 0; index < levels.Count; index++) {
				Level level = levels[index];
				count += level.collectedUnlockItems;
			}
			for (int index = 0; index < obsoleteSerializedLevels.Count; index++) {
				SerializedLevel level = obsoleteSerializedLevels[index];
				count += level.collectedUnlockItems;
			}
			return count;
		}
	}

	/// <summary>
	/// Returns early when the stored flag is already set, so repeated calls raise no change
	/// notification.
	/// </summary>
	public void Unlock () {
		if (serializedLevelPackage.isUnlocked) {
			return;
		}
		serializedLevelPackage.isUnlocked = true;
		SetChanged();
	}

	/// <summary>
	/// True when there is no previous package or every level in it is passed. A previous package
	/// with no levels also counts as finished, since All on an empty list is true.
	/// </summary>
	public bool IsPreviousPackageFinished() {
		bool previousPackageFinished = true;
		if (previous != null) {
			previousPackageFinished = previous.levels.All(l => l.isPassed);
		}
		return previousPackageFinished;
	}

	/// <summary>
	/// Only a free version without the premium upgrade can buy with coins. Flags (true, false) give
	/// true when the previous package is finished, while (true, true) or (false, any) give false.
	/// </summary>
	public bool IsUnlockableWithCoins (bool isFreeVersion, bool isFreeVersionWithPremiumUpgrade) {
		return isFreeVersion && !isFreeVersionWithPremiumUpgrade && IsPreviousPackageFinished();
	}

	public bool IsUnlockableWithoutCoins (
		int unlockItemCount,
		int globalScore,
		bool isFreeVersion,
		bool isFreeVersionWithPremiumUpgrade
	) {
		// This is the exact complement of the coin case's flag test. Outside it, only
		// previous-package completion decides the result.
		if (isFreeVersion && !isFreeVersionWithPremiumUpgrade) {
			return false;
		}
		return IsPreviousPackageFinished();
	}

	public string GetName (Localizer localizer) {
		return localizer.Text("LC_Campaigns_Name") + " " + index;
	}

	public string GetIndex() {
		return index.ToString();
	}
}
