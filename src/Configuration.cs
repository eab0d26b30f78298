/*
 * Loads game configuration tables from CSV text assets into public lists during AwakeEx. Each file
 * is parsed row by row, and each data row becomes one object built from named columns. If a file
 * fails to parse, the error is logged and that list keeps the rows added before the failure. The
 * remaining files still load. The row classes below copy columns into readonly fields through
 * SafeTryGetField.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using UnityEngine;
using CsvHelper;
using IO=System.IO;

public class Configuration : InitializationBehaviour
{
	[SerializeField]
	private TextAsset levelPackageConfigurationsFile;
	
	[SerializeField]
	private TextAsset levelConfigurationsFile;
	
	[SerializeField]
	private TextAsset vehicleConfigurationsFile;
	
	[SerializeField]
	private TextAsset tutorialStepConfigurationsFile;
	
	[SerializeField]
	private TextAsset coinPackageConfigurationsFile;

	[SerializeField]
	private TextAsset nonConsumableConfigurationsFile;
	
	public List<LevelPackageConfiguration> levelPackageConfigurations;
	public List<LevelConfiguration> levelConfigurations;
	public List<VehicleConfiguration> vehicleConfigurations;
	public List<TutorialStepConfiguration> tutorialStepConfigurations;
	public List<CoinPackageConfiguration> coinPackageConfigurations;
	public List<NonConsumableConfiguration> nonConsumableConfigurations;
	
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
			
		// The lists are created only after base initialization, so they stay null until AwakeEx
		// reaches this point.
		levelPackageConfigurations = new List<LevelPackageConfiguration>();
		levelConfigurations = new List<LevelConfiguration>();
		vehicleConfigurations = new List<VehicleConfiguration>();
		tutorialStepConfigurations = new List<TutorialStepConfiguration>();
		coinPackageConfigurations = new List<CoinPackageConfiguration>();
		nonConsumableConfigurations = new List<NonConsumableConfiguration>();
		
		// Each callback builds one row object from the reader's current record and appends it, so
		// list order follows file order.
		ReadLines(levelPackageConfigurationsFile, (csv)	=> levelPackageConfigurations.Add(new LevelPackageConfiguration(csv)));
		ReadLines(levelConfigurationsFile, (csv) 		=> levelConfigurations.Add(new LevelConfiguration(csv)));
		ReadLines(vehicleConfigurationsFile, (csv)		=> vehicleConfigurations.Add(new VehicleConfiguration(csv)));
		ReadLines(tutorialStepConfigurationsFile, (csv) => tutorialStepConfigurations.Add(new TutorialStepConfiguration(csv)));
		ReadLines(coinPackageConfigurationsFile, (csv) => coinPackageConfigurations.Add(new CoinPackageConfiguration(csv)));
		ReadLines(nonConsumableConfigurationsFile, (csv) => nonConsumableConfigurations.Add(new NonConsumableConfiguration(csv)));
	}
	
	/// <summary>
	/// Any exception from parsing is turned into a logged error naming the asset, so one bad file
	/// does not stop the later ReadLines calls.
	/// </summary>
	public static void ReadLines(TextAsset textAsset, Action<CsvReader> readLine)
	{
		try
		{
			ReadLines(textAsset.bytes, readLine);
		}
		catch (Exception ex)
		{
			Debug.LogError("Could not load configuration from " + textAsset.name + "! Reason: " + ex);
		}
	}
	
	/// <summary>
	/// The bytes are decoded as UTF-8. The first Read plus ReadHeader consume the header row so
	/// that fields can be looked up by column name. readLine then runs once per remaining record,
	/// and a file holding only a header never calls it.
	/// </summary>
	public static void ReadLines(byte[] bytes, Action<CsvReader> readLine)
	{
		// The nested using blocks dispose the CSV reader, stream reader and memory stream whether
		// parsing finishes or throws.
		using (var memoryStream = new MemoryStream(bytes))
		using (var streamReader = new StreamReader(memoryStream, Encoding.UTF8))
		using (var csvReader = new CsvReader(streamReader))
		{
			csvReader.Read();
			csvReader.ReadHeader();
			while (csvReader.Read())
			{
				readLine(csvReader);
			}
		}
	}
}

/// <summary>
/// One row of the level table: identity, allowed basic parts, design targets and gameplay switches.
/// </summary>
public class LevelConfiguration
{
	public readonly string id;
	public readonly string package;
	public readonly string scene;
	public readonly string vehicle;
	
	// Basic Parts
	public readonly bool hasWood;
	public readonly bool hasSteel;
	public readonly bool hasCable;

	// Game Design
	public readonly int budget;
	public readonly int requiredScore;
	public readonly int requiredGreenStars;
	public readonly int requiredFlips;
	public readonly int unlockItems;

	public readonly bool resetTutorialWhenUnfinished;
	public readonly bool onlyDriving;
	public readonly bool airControl;

	/// <summary>
	/// Column names are matched by header text, and some differ from the field names.
	/// </summary>
	public LevelConfiguration(CsvReader csvReader)
	{		
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetField("Package", out package);
		csvReader.SafeTryGetField("Scene", out scene);
		csvReader.SafeTryGetField("Vehicle", out vehicle);

		csvReader.SafeTryGetField("Wood", out hasWood);
		csvReader.SafeTryGetField("Steel", out hasSteel);
		csvReader.SafeTryGetField("Cable", out hasCable);

		csvReader.SafeTryGetField("Budget", out budget);
		csvReader.SafeTryGetField("RequiredScore", out requiredScore);
		csvReader.SafeTryGetField("RequiredGreenStars", out requiredGreenStars);
		csvReader.SafeTryGetField("RequiredFlips", out requiredFlips);
		// The "UnlockItem" column fills unlockItems; renaming either side breaks the mapping.
		csvReader.SafeTryGetField("UnlockItem", out unlockItems);

		csvReader.SafeTryGetField("ResetTutorialWhenUnfinished", out resetTutorialWhenUnfinished);
		csvReader.SafeTryGetField("OnlyDriving", out onlyDriving);
		csvReader.SafeTryGetField("AirControl", out airControl);
	}
}

/// <summary>
/// One row of the level package table, with its unlock requirements and cost.
/// </summary>
public class LevelPackageConfiguration
{
	public readonly string id;
	public readonly int requiredUnlockItems;
	public readonly int requiredScore;
	public readonly int cost;

	public LevelPackageConfiguration(CsvReader csvReader)
	{			
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetField("RequiredUnlockItems", out requiredUnlockItems);
		csvReader.SafeTryGetField("RequiredScore", out requiredScore);
		csvReader.SafeTryGetField("Cost", out cost);
	}
}

/// <summary>
/// One row of the tutorial step table; every value stays a raw string for later interpretation.
/// </summary>
public class TutorialStepConfiguration
{
	public readonly string label;
	public readonly string action;
	public readonly string message;
	public readonly string localizationKey;
	public readonly string triggerEvent;
	public readonly string finishEvents;
	public readonly string highlight;
	
	public TutorialStepConfiguration(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Label", out label);
		csvReader.SafeTryGetField("Action", out action);
		csvReader.SafeTryGetField("Message", out message);
		csvReader.SafeTryGetField("Localization", out localizationKey);
		csvReader.SafeTryGetField("TriggerEvent", out triggerEvent);
		// The "FinishEventsAndGotos" column is stored in finishEvents.
		csvReader.SafeTryGetField("FinishEventsAndGotos", out finishEvents);
		csvReader.SafeTryGetField("Highlight", out highlight);
	}
}

/// <summary>
/// One row of the vehicle table, pairing an id with its "Localization" column.
/// </summary>
public class VehicleConfiguration
{
	public readonly string id;
	public readonly string localizationKey;
	
	public VehicleConfiguration (CsvReader csvReader) 
	{
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetField("Localization", out localizationKey);
	}
}
