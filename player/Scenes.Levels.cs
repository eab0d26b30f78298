using System;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Each objective's line, by the name of its row, its grid item and its check mark.</summary>
	static readonly Dictionary<string, Type> objectiveTexts = new Dictionary<string, Type>
	{
		{ "Score", typeof(LevelObjectivesScoreText) }, { "GreenStars", typeof(LevelObjectivesGreenStarsText) },
		{ "Flips", typeof(LevelObjectivesFlipsText) }, { "ReachFinish", typeof(LocalizedText) },
	};

	/// <summary>An objective's line on an object: its count from the level, or reaching the finish.</summary>
	private static void ObjectiveText(GameObject row)
	{
		row.AddComponent<Text>();
		Component text = row.AddComponent(objectiveTexts[row.name]);
		if (text is LocalizedText)
		{
			Make.Set(text, "key", "LC_LevelObjectives_Finish");
		}
	}

	/// <summary>
	/// The selected level's details: whether it has an unlock item and whether that is collected, its vehicle's picture
	/// (a blank placeholder per vehicle) and a grid of its objectives, a line each.
	/// </summary>
	private static void LevelDetails(Transform details)
	{
		Shown(Shown(details, "UnlockItem", typeof(DoesLevelHaveUnlockItemsVisibility)).transform.GetChild(0), "Collected", typeof(AllUnlockItemsInLevelCollectedVisibility));
		Transform vehicle = Make.Object("VehicleDisplay", details, typeof(VehicleDisplay)).transform;
		Configuration.ReadLines(Boot.Data("Vehicles"), csv =>
		{
			string id = new VehicleConfiguration(csv).id;
			Make.Set(Shown(vehicle, id, typeof(LevelConfigurationVehicleVisibility)), "vehicle", id);
		});
		var objectives = Make.Object("ObjectivesGrid", details, typeof(ObjectivesGridItemPrefabProvider), typeof(ObjectivesGrid), typeof(ObjectiveItems))
			.GetComponent<ObjectivesGridItemPrefabProvider>();
		Make.Set(objectives, "scoreObjectivePrefab", Make.Prefab("Score", ObjectiveText));
		Make.Set(objectives, "starsObjectivePrefab", Make.Prefab("GreenStars", ObjectiveText));
		Make.Set(objectives, "flipsObjectivePrefab", Make.Prefab("Flips", ObjectiveText));
		Make.Set(objectives, "finishObjectivePrefab", Make.Prefab("ReachFinish", ObjectiveText));
	}

	/// <summary>The package entries' pictures: a blank placeholder sprite per package, in the package sheet's order.</summary>
	private static void PackageSprites(GameObject root)
	{
		var sprites = new List<Sprite>();
		Configuration.ReadLines(Boot.Data("LevelPackages"), csv => sprites.Add(new Sprite { name = new LevelPackageConfiguration(csv).id }));
		root.AddComponent<LevelPackageSprites>().sprites = sprites.ToArray();
	}

	/// <summary>
	/// The finish screen's objectives: a row for each that the level requires, with its line and its check mark. Retry and
	/// Drive return to the HUD; in a level only driven, Drive starts the next run where Retry, which leads to building, cannot be used.
	/// </summary>
	private static void FinishObjectives(Transform content)
	{
		var display = content.gameObject.AddComponent<LevelObjectivesDisplay>();
		foreach (string objective in objectiveTexts.Keys)
		{
			ObjectiveText(content.Find(objective).gameObject);
		}
		display.scoreObjective = content.Find("Score").gameObject;
		display.greenStarsObjective = content.Find("GreenStars").gameObject;
		display.flipsObjective = content.Find("Flips").gameObject;
		display.reachFinishObjective = content.Find("ReachFinish").gameObject;
		StateButton(content, "Drive", LevelState.Drive);
		foreach (string button in new[] { "Drive", "Retry" })
		{
			GameObject run = content.Find(button).gameObject;
			Make.Set(Make.Set(run.AddComponent<TordeRel.LayerButton>(), "layer", "Screens"), "state", "Hud");
			run.AddComponent<CanvasGroup>();
			Make.Set(run.AddComponent<OnlyDrivingInteractability>(), "invert", button == "Retry");
		}
	}
}
