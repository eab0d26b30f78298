/*
 * Runtime model of one level. It pairs a read-only LevelConfiguration with the mutable
 * SerializedLevel record that holds progress, and it keeps wrapper lists of bridge and replay
 * savegames in step with that record's own lists. The constructor builds the wrappers and
 * objectives from the record and configuration; levelPackage, previous, next and index are public
 * fields that it leaves unset. Each mutator writes the record first and then calls SetChanged, so
 * bound views such as the visibility and text components refresh.
 */
using System;
using System.Collections.Generic;
using TordeRel;

public class Level : DependencyObject {
	/// <summary>
	/// Persisted progress and savegame lists. Every setter and create or delete method below writes
	/// through to this record.
	/// </summary>
	private readonly SerializedLevel serializedLevel;

	public readonly LevelConfiguration configuration;

	public LevelPackage levelPackage;

	/// <summary>
	/// Neighbour links within the package. A null previous marks a level that isUnlocked treats as
	/// having no predecessor to pass.
	/// </summary>
	public Level previous;
	public Level next;

	public string metaInformation;
	public int index;
	public readonly List<BridgeLinkType> materials;

	/// <summary>
	/// Kept one-to-one with serializedLevel.serializedBridgeSavegames. The autosave is held apart
	/// in autosaveBridgeSavegame and is never in this list.
	/// </summary>
	public List<BridgeSavegame> bridgeSavegames = new List<BridgeSavegame>();
	public BridgeSavegame autosaveBridgeSavegame;

	public List<ReplaySavegame> replaySavegames = new List<ReplaySavegame>();

	public readonly List<IObjective> objectives;

	public Level(
		LevelConfiguration levelConfiguration,
		SerializedLevel serializedLevel,
		List<BridgeLinkType> materials
	) {
		this.configuration = levelConfiguration;
		this.serializedLevel = serializedLevel;
		this.materials = materials;
		// The wrapper lists are filled from the stored record, so a level loaded with existing
		// saves and replays comes back with them.
		CreateBridgeSavegames();
		CreateReplaySavegames();
		objectives = new List<IObjective>();
		CreateObjectives();
	}

	public string vehicleId {
		get {
			return configuration.vehicle;
		}
	}
	
	/// <summary>
	/// levelPackage must be set before this is read. Reading previous.serializedLevel directly
	/// gives the same value as previous.isPassed. Example: in an unlocked package, a level whose
	/// previous level is not passed gives false, and a first level gives true.
	/// </summary>
	public bool isUnlocked {
		get {return levelPackage.isUnlocked && (previous == null || previous.serializedLevel.isPassed);}
	}

	public bool hasUnlockItems {
		get {
			return configuration.unlockItems > 0;
		}
	}

	public int unlockItems {
		get {
			return configuration.unlockItems;
		}
	}

	/// <summary>
	/// The comparison is &gt;=, so a level configured with zero unlock items counts as all
	/// collected, and a stored count above the configured number still counts.
	/// </summary>
	public bool allUnlockItemsCollected {
		get {
			return serializedLevel.collectedUnlockItems >= configuration.unlockItems;
		}
	}

	public int collectedUnlockItems {
		get {
			return serializedLevel.collectedUnlockItems;
		}
		set {
			serializedLevel.collectedUnlockItems = value;
			SetChanged();
		}
	}

	public bool isPassed {
		get {
			return serializedLevel.isPassed;
		}
		set {
			serializedLevel.isPassed = value;
			SetChanged();
		}
	}

	public int score {
		get {
			return serializedLevel.score;
		}
		set {
			serializedLevel.score = value;
			SetChanged();
		}
	}

	/// <summary>
	/// Adds flips, green stars and score objectives in that order, each only when its requirement
	/// is above zero, and always ends with a FinishObjective. A configuration with only
	/// requiredScore 500 yields [ScoreObjective(500), FinishObjective].
	/// </summary>
	private void CreateObjectives() {
		if (configuration.requiredFlips > 0) {
			objectives.Add(new FlipsObjective(configuration.requiredFlips));
		}
		if (configuration.requiredGreenStars > 0) {
			objectives.Add(new StarsObjective(configuration.requiredGreenStars));
		}
		if (configuration.requiredScore > 0) {
			objectives.Add(new ScoreObjective(configuration.requiredScore));
		}
		objectives.Add(new FinishObjective());
	}

	/// <summary>
	/// A null stored autosave leaves autosaveBridgeSavegame null until
	/// GetOrCreateAutosaveBridgeSavegame creates one.
	/// </summary>
	private void CreateBridgeSavegames() {
		SerializedBridgeSavegame autosaveSerializedBridgeSavegame = this.serializedLevel.autosaveSerializedBridgeSavegame;
		if (autosaveSerializedBridgeSavegame != null) {
			this.autosaveBridgeSavegame = new BridgeSavegame(this, autosaveSerializedBridgeSavegame);
		}
		foreach (SerializedBridgeSavegame serializedBridgeSavegame in serializedLevel.serializedBridgeSavegames) {
			bridgeSavegames.Add(new BridgeSavegame(this, serializedBridgeSavegame));
		}
	}

	private void CreateReplaySavegames() {
		foreach (SerializedReplaySavegame serializedReplaySavegame in serializedLevel.serializedReplaySavegames) {
			replaySavegames.Add(new ReplaySavegame(this, serializedReplaySavegame));
		}
	}

	/// <summary>
	/// Tells whether this level wraps the given record, compared with ==.
	/// </summary>
	public bool HasSerializedLevel(SerializedLevel serializedLevel) {
		return this.serializedLevel == serializedLevel;
	}

	/// <summary>
	/// Adds the new record to the stored list and its wrapper to bridgeSavegames, so the two lists
	/// stay in step, then signals the change.
	/// </summary>
	public BridgeSavegame CreateBridgeSavegame(string name) {
		SerializedBridgeSavegame serializedBridgeSavegame = CreateSerializedBridgeSavegame();
		serializedBridgeSavegame.name = name;
		serializedLevel.serializedBridgeSavegames.Add(serializedBridgeSavegame);
		BridgeSavegame bridgeSavegame = new BridgeSavegame(this, serializedBridgeSavegame);
		bridgeSavegames.Add(bridgeSavegame);
		SetChanged();
		return bridgeSavegame;
	}

	/// <summary>
	/// Creates the autosave named "Autosave" on the first call only. Later calls return the same
	/// wrapper without signalling a change.
	/// </summary>
	public BridgeSavegame GetOrCreateAutosaveBridgeSavegame() {
		if (this.autosaveBridgeSavegame == null) {
			SerializedBridgeSavegame serializedBridgeSavegame = CreateSerializedBridgeSavegame();
			serializedBridgeSavegame.name = "Autosave";
			serializedLevel.autosaveSerializedBridgeSavegame = serializedBridgeSavegame;
			autosaveBridgeSavegame = new BridgeSavegame(this, serializedBridgeSavegame);
			SetChanged();
		}
		return this.autosaveBridgeSavegame;
	}

	/// <summary>
	/// Removes the wrapper and then every stored record matching it. A wrapper from another level
	/// removes nothing, yet SetChanged still fires.
	/// </summary>
	public void DeleteBridgeSavegame(BridgeSavegame bridgeSavegame) {
		bridgeSavegames.Remove(bridgeSavegame);
		this.serializedLevel.serializedBridgeSavegames.RemoveAll(s => bridgeSavegame.HasSerializedBridgeSavegame(s));
		SetChanged();
	}

	/// <summary>
	/// Each new save gets a fresh GUID as its id, written as 32 hex digits without hyphens (format
	/// "N").
	/// </summary>
	static private SerializedBridgeSavegame CreateSerializedBridgeSavegame() {
		return new SerializedBridgeSavegame {
			id = Guid.NewGuid().ToString("N"),
		};
	}

	/// <summary>
	/// Stores the name, score and scoring result on the new record, then keeps the replay record
	/// list and the wrapper list in step, as CreateBridgeSavegame does.
	/// </summary>
	public ReplaySavegame CreateReplaySavegame(string name, int score, ScoringResult scoringResult) {
		SerializedReplaySavegame serializedReplaySavegame = CreateSerializedReplaySavegame();
		serializedReplaySavegame.name = name;
		serializedReplaySavegame.score = score;
		serializedReplaySavegame.scoringResult = scoringResult;
		serializedLevel.serializedReplaySavegames.Add(serializedReplaySavegame);
		ReplaySavegame replaySavegame = new ReplaySavegame(this, serializedReplaySavegame);
		replaySavegames.Add(replaySavegame);
		SetChanged();
		return replaySavegame;
	}

	/// <summary>
	/// Counterpart of DeleteBridgeSavegame for replays: it removes the wrapper, then the matching
	/// stored records, then signals.
	/// </summary>
	public void DeleteReplaySavegame(ReplaySavegame replaySavegame) {
		replaySavegames.Remove(replaySavegame);
		serializedLevel.serializedReplaySavegames.RemoveAll(s => replaySavegame.HasSerializedReplaySavegame(s));
		SetChanged();
	}

	static private SerializedReplaySavegame CreateSerializedReplaySavegame() {
		return new SerializedReplaySavegame {
			id = Guid.NewGuid().ToString("N"),
		};
	}
}
