/*
 * Builds the runtime catalogue of level packages and levels from the configuration and the player
 * profile, and tracks the selected package, level and savegames. AwakeEx runs a fixed sequence of
 * steps: create packages, create levels, link levels to packages, drop references to missing
 * savegames, number, chain neighbours, then collect profile entries that no level claims. Each
 * package and level forwards its Changed event to SetChanged, so observers of Levels hear about
 * any nested change. The aggregate properties are recomputed on every read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;

public class Levels : InitializationBehaviour
{
	public List<LevelPackage> levelPackages;
	public List<Level> levels;
	public Level testLevel;

	public Level selectedLevel { get; private set; }
	public LevelPackage selectedLevelPackage { get; private set; }
	public BridgeSavegame selectedBridgeSavegame
	{
		get { return _selectedBridgeSavegame; }
		set
		{
			_selectedBridgeSavegame = value;
			SetChanged();
		}
	}
	public ReplaySavegame selectedReplaySavegame
	{
		get { return _selectedReplaySavegame; }
		set
		{
			_selectedReplaySavegame = value;
			SetChanged();
		}
	}
	private BridgeSavegame _selectedBridgeSavegame;
	private ReplaySavegame _selectedReplaySavegame;

	/// <summary>
	/// Sums per-package counts; each package supplies its own total.
	/// </summary>
	public int collectedUnlockItems
	{
		get
		{
			int collectedUnlockItems = 0;
			for (int i = 0; i < levelPackages.Count; i++)
			{
				LevelPackage levelPackage = levelPackages[i];
				collectedUnlockItems += levelPackage.collectedUnlockItems;
			}
			return collectedUnlockItems;
		}
	}

	/// <summary>
	/// The test level is kept out of levels, so its score is never counted.
	/// </summary>
	public int globalScore
	{
		get
		{
			int globalScore = 0;
			foreach (Level level in levels)
			{
				globalScore += level.score;
			}
			return globalScore;
		}
	}

	private Configuration configuration;
	private Profile profile;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out configuration), GetService(out profile));

		// Any list contents assigned before AwakeEx are discarded.
		levelPackages = new List<LevelPackage>();
		levels = new List<Level>();
		CreateLevelPackages();
		CreateLevels();
		// Order matters: the later steps read level.levelPackage and levelPackage.levels, which
		// are set here.
		ConnectPackagesAndLevels();
		IgnoreMissingSavegames();
		EnumerateLevelPackagesAndLevels();
		SetPreviousAndNextLevels();
		SetPreviousAndNextLevelPackages();
		SetObsoleteLevelResultsInPackages();

		// Throws if the configuration yields no non-test level; otherwise the first level and its
		// package become the initial selection.
		Level firstLevel = levels[0];
		SetSelectedLevelPackageAndLevel(firstLevel.levelPackage, firstLevel);
	}

	private void CreateLevelPackages()
	{
		foreach (LevelPackageConfiguration levelPackageConfiguration in configuration.levelPackageConfigurations)
		{
			// A package with no profile entry gets a fresh one added to the profile, so the
			// profile ends up with a record for every configured package.
			SerializedLevelPackage serializedLevelPackage = profile.serializedLevelPackages.FirstOrDefault(l => l.package == levelPackageConfiguration.id);
			if (serializedLevelPackage == null)
			{
				serializedLevelPackage = new SerializedLevelPackage
				{
					package = levelPackageConfiguration.id
				};
				profile.AddLevelPackage(serializedLevelPackage);
			}

			LevelPackage levelPackage = new LevelPackage(levelPackageConfiguration, serializedLevelPackage);
			levelPackage.Changed += delegate(IDependencyObject d) { SetChanged(); };
			levelPackages.Add(levelPackage);
		}
	}

	private void CreateLevels()
	{
		foreach (LevelConfiguration levelConfiguration in configuration.levelConfigurations)
		{
			// Any level whose id is "Test" is kept out of levels, whatever its package, and a
			// newly created record for it is never added to the profile.
			bool isTest = levelConfiguration.id == "Test";
			SerializedLevel serializedLevel = profile.serializedLevels.FirstOrDefault(l => l.package == levelConfiguration.package && l.level == levelConfiguration.id);
			if (serializedLevel == null)
			{
				serializedLevel = new SerializedLevel
				{
					package = levelConfiguration.package,
					level = levelConfiguration.id
				};
				if (!isTest)
				{
					profile.AddLevel(serializedLevel);
				}
			}

			List<BridgeLinkType> materials = GetMaterials(levelConfiguration);
			
			Level level = new Level(levelConfiguration, serializedLevel, materials);
			level.Changed += delegate(IDependencyObject d) { SetChanged(); };

			if (isTest)
			{
				testLevel = level;
			}
			else
			{
				levels.Add(level);
			}
		}
	}

	/// <summary>
	/// Material order is fixed as Wood, Steel, Cable; a level with none of the flags gets an empty
	/// list.
	/// </summary>
	private static List<BridgeLinkType> GetMaterials(LevelConfiguration levelConfiguration)
	{
		List<BridgeLinkType> materials = new List<BridgeLinkType>(3);
		if (levelConfiguration.hasWood)
		{
			materials.Add(BridgeLinkType.Wood);
		}
		if (levelConfiguration.hasSteel)
		{
			materials.Add(BridgeLinkType.Steel);
		}
		if (levelConfiguration.hasCable)
		{
			materials.Add(BridgeLinkType.Cable);
		}

		return materials;
	}

	/// <summary>
	/// Only neighbours in the same package are linked. For levels A1, A2, B1, A2.next stays null
	/// because B1 belongs to another package. This needs each package's levels to be adjacent in
	/// the configuration order.
	/// </summary>
	private void SetPreviousAndNextLevels()
	{
		for (int i = 0; i < levels.Count; i++)
		{
			Level level = levels[i];
			if (i > 0)
			{
				Level previousLevel = levels[i - 1];
				if (level.levelPackage == previousLevel.levelPackage)
				{
					level.previous = previousLevel;
				}
			}
			if (i < levels.Count - 1)
			{
				Level nextLevel = levels[i + 1];
				if (level.levelPackage == nextLevel.levelPackage)
				{
					level.next = nextLevel;
				}
			}
		}
	}

	/// <summary>
	/// Packages are chained across the whole list; the first has no previous and the last has no
	/// next.
	/// </summary>
	private void SetPreviousAndNextLevelPackages()
	{
		for (int i = 0; i < levelPackages.Count; i++)
		{
			LevelPackage levelPackage = levelPackages[i];
			if (i > 0)
			{
				levelPackage.previous = levelPackages[i - 1];
			}
			if (i < levelPackages.Count - 1)
			{
				levelPackage.next = levelPackages[i + 1];
			}
		}
	}

	private void ConnectPackagesAndLevels()
	{
		foreach (Level level in levels)
		{
			// First throws if a level names a package id that no package has.
			level.levelPackage = levelPackages.First(p => (p.configuration.id == level.configuration.package));
		}
		foreach (LevelPackage levelPackage in levelPackages)
		{
			// Each package's levels keep the order they have in the levels list.
			levelPackage.levels = levels.Where(l => l.levelPackage == levelPackage).ToList();
		}
	}

	private void IgnoreMissingSavegames()
	{
		foreach (Level level in levels)
		{
			// A missing autosave is cleared to null rather than removed.
			if (level.autosaveBridgeSavegame != null && !BridgeSavegameStorage.Exists(level.autosaveBridgeSavegame))
			{
				level.autosaveBridgeSavegame = null;
			}

			// The loop runs backwards so RemoveAt does not shift entries that are still to be
			// checked.
			for (int s = level.bridgeSavegames.Count - 1; s >= 0; s--)
			{
				BridgeSavegame bridgeSavegame = level.bridgeSavegames[s];
				if (!BridgeSavegameStorage.Exists(bridgeSavegame))
				{
					level.bridgeSavegames.RemoveAt(s);
				}
			}
			for (int s = level.replaySavegames.Count - 1; s >= 0; s--)
			{
				ReplaySavegame replaySavegame = level.replaySavegames[s];
				if (!ReplaySavegameStorage.Exists(replaySavegame))
				{
					level.replaySavegames.RemoveAt(s);
				}
			}
		}
	}

	private void EnumerateLevelPackagesAndLevels()
	{
		// Indices are 1-based: package numbers run across all packages, and level numbers restart
		// at 1 in each package.
		int levelPackageIndex = 1;
		foreach (LevelPackage levelPackage in levelPackages)
		{
			levelPackage.index = levelPackageIndex++;
			int levelIndex = 1;
			foreach (Level level in levelPackage.levels)
			{
				level.index = levelIndex++;
			}
		}
	}

	private void SetObsoleteLevelResultsInPackages()
	{
		// These are profile records that no loaded level claims. The query is deferred, so it is
		// evaluated again for each package's ToList.
		IEnumerable<SerializedLevel> obsoleteSerializedLevels = profile.serializedLevels.Where(s => !levels.Any(l => l.HasSerializedLevel(s)));
		foreach (LevelPackage levelPackage in levelPackages)
		{
			levelPackage.obsoleteSerializedLevels = obsoleteSerializedLevels.Where(l => l.package == levelPackage.configuration.id).ToList();
		}
	}

	public void SetSelectedLevelPackageAndLevel(LevelPackage levelPackage, Level level)
	{
		// An inconsistent pair is logged and leaves the selection unchanged.
		if (!IsConsistent(levelPackage, level, "SetSelectedLevelPackageAndLevel"))
		{
			return;
		}

		// SetChanged fires only when the package or the level actually differs from the current
		// selection.
		if (levelPackage != selectedLevelPackage || level != selectedLevel)
		{
			selectedLevelPackage = levelPackage;
			selectedLevel = level;
			SetChanged();
		}
	}

	public bool IsConsistent(LevelPackage levelPackage, Level level, string logContext)
	{
		// The test level is rejected with any non-null package. For every other level, the package
		// must be the same one ConnectPackagesAndLevels assigned.
		if (level == testLevel && levelPackage != null)
		{
			Debug.LogError(logContext + ": Can not set LevelPackage for Test Level!");
			return false;
		}
		if (levelPackage != level.levelPackage)
		{
			Debug.LogError(logContext + ": LevelPackage is not the LevelPackage of the given Level!");
			return false;
		}
		return true;
	}

	[CheatGuiInvokable(true, true)]
	private void UnlockNextLevelPackage()
	{
		// Unlocks the first locked package in list order, if there is one.
		LevelPackage lockedLevelPackage = levelPackages.FirstOrDefault(p => !p.isUnlocked);
		if (lockedLevelPackage != null && !lockedLevelPackage.isUnlocked)
		{
			lockedLevelPackage.Unlock();
		}
	}

	[CheatGuiInvokable(true, true)]
	private void PassNextLevel()
	{
		// Marks the first unpassed level as passed with all unlock items and a fixed score,
		// unlocking its package first if needed.
		Level unpassedLevel = levels.FirstOrDefault(l => !l.isPassed);
		if (unpassedLevel != null)
		{
			if (!unpassedLevel.levelPackage.isUnlocked)
			{
				unpassedLevel.levelPackage.Unlock();
			}
			
			unpassedLevel.collectedUnlockItems = unpassedLevel.unlockItems;
			unpassedLevel.score = 10000;
			unpassedLevel.isPassed = true;
		}
	}
}
