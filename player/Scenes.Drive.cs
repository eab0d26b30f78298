using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Plane positions of the level's finish (at the far end of the road), its unlock item and obstacles (on the road), its green
	/// star (in the gorge below the start), the first of the green stars that a level requires (on the road, side by side)
	/// and the fail zone on the gorge's floor.
	/// </summary>
	public static readonly Vector2 finish = new Vector2(2.5f, 0.5f), greenStar = new Vector2(-2f, -3f), requiredGreenStar = new Vector2(-1f, 0.25f),
		unlockItem = new Vector2(1.5f, 0.5f), obstacleAt = new Vector2(-0.5f, 0.5f), failZone = new Vector2(0f, -60f);

	/// <summary>Each vehicle's mass on the bridge: a weak wooden road holds the pickup truck but not the dump truck.</summary>
	static readonly Dictionary<string, float> bridgeMass = new Dictionary<string, float> { { "PickupTruck", 2f }, { "DumpTruckArticulated", 12f } };

	/// <summary>Each level scene's control variant.</summary>
	static readonly Dictionary<string, ControlVariantSetting> controlVariants = new Dictionary<string, ControlVariantSetting>
	{
		{ "Level01", ControlVariantSetting.ThrottleBrake }, { "Level02", ControlVariantSetting.NoControl },
		{ "Level03", ControlVariantSetting.StartSpeed }, { "Level04", ControlVariantSetting.ThrottleBrakeAirControlTranslation },
		{ "Level05", ControlVariantSetting.ThrottleBrakeAirControlRotation }, { "Level06", ControlVariantSetting.ThrottleBrakeAirControlAngularAcceleration },
	};

	/// <summary>
	/// A level's driving: the vehicles of the vehicle sheet (blank placeholder art), the control variants (with the
	/// start-speed control in a level that drives at a start speed), the checkpoints (finish, green star, unlock item), the
	/// fail zone, obstacles to smash (a crate, and beside it a pickup and a red explosive barrel, which the statistics count;
	/// each whole again on each drive), the ground (the far bank and the gorge's floor), the drive buttons and the finish screen.
	/// </summary>
	private static void Drive(GameObject root, Transform gui, string scene)
	{
		Host.DefineLayer(12, "Vehicle");
		Host.DefineLayer(13, "VehicleWheel");
		Host.DefineLayer(14, "DestroyedObstacles");
		root.AddComponent<DriveModeAudioController>();
		root.AddComponent<StatisticsBinding>();
		root.AddComponent<StatisticsCounter>();
		root.AddComponent<Achievements>();
		root.AddComponent<DynamicObjectResetter>();
		// The cameras keep to the region the level spans, from the start to the finish, not narrowed by offsets.
		Make.Set(root.GetComponent<CameraMovement>(), "leftRegionOffset", 0f);
		Make.Set(root.GetComponent<CameraMovement>(), "rightRegionOffset", 0f);
		var vehicles = root.GetComponent<Vehicles>();
		var replayPrefabs = root.GetComponentInChildren<TordeRel.Replay.TordeRelReplay.TordeRelReplayPlayer>(true).replayPrefabs;
		Configuration.ReadLines(Boot.Data("Vehicles"), csv =>
		{
			string id = new VehicleConfiguration(csv).id;
			GameObject prefab = Vehicle(id);
			vehicles.vehicleSpecs.Add(new VehicleSpecs { name = id, Prefab = prefab, runCount = 1 });
			replayPrefabs.prefabIds.Add(new TordeRel.Replay.TordeRelReplay.PrefabIdPair { id = id, prefab = prefab });
		});

		LevelConfiguration row = Row(scene);
		root.GetComponent<LevelController>().controlsVariant = controlVariants[scene];
		Make.Object("Controls", root.transform, typeof(ControlVariantSelector), typeof(NoControl), typeof(StartSpeed), typeof(ThrottleBrake),
			typeof(ThrottleBrakeAirControlRotation), typeof(ThrottleBrakeAirControlTranslation), typeof(ThrottleBrakeAirControlAngularAcceleration),
			typeof(VehicleControls));

		CheckpointAt(root.transform, "Finish", finish, Checkpoint.Type.Final);
		// The green stars that the level requires lie where a drive to the finish passes; without any, the layout's one.
		for (int i = 0; i < Mathf.Max(1, row.requiredGreenStars); i++)
		{
			Vector2 star = row.requiredGreenStars > 0 ? requiredGreenStar + new Vector2(i, 0f) : greenStar;
			CheckpointAt(root.transform, i == 0 ? "GreenStar" : "GreenStar " + (i + 1), star, Checkpoint.Type.Optional);
		}
		CheckpointAt(root.transform, "UnlockItem", unlockItem, Checkpoint.Type.UnlockItem);
		// The crate, and beside it the obstacles that the statistics count.
		string[] obstacles = { "Crate", StatisticsCounter.pickupId, StatisticsCounter.redExplosiveBarrelId };
		for (int i = 0; i < obstacles.Length; i++)
		{
			GameObject obstacle = Trigger(root.transform, i == 0 ? "Obstacle" : obstacles[i], obstacleAt + new Vector2(0.5f * i, 0f), typeof(Rigidbody), typeof(DestructibleObstacle), typeof(DynamicObject));
			Make.Set<DestructibleObstacle>(obstacle, "id", obstacles[i]);
			Make.Set<DestructibleObstacle>(obstacle, "points", 500);
			Make.Set<DestructibleObstacle>(obstacle, "breakingForceWhenUndamaged", 1f);
		}
		Trigger(root.transform, "FailZone", failZone, typeof(LevelFailTrigger)).GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 10f);
		Ground(root.transform, "FarBank", new Vector2(anchors[1].x + 5f, -5f), new Vector2(10f, 10f));
		Ground(root.transform, "GorgeFloor", failZone - new Vector2(0f, 1f), new Vector2(100f, 2f));

		if (controlVariants[scene] == ControlVariantSetting.StartSpeed)
		{
			Make.Object("StartSpeed", gui.Find("Hud/Content"), typeof(UnityEngine.UI.Slider), typeof(StartSpeedInput));
		}
		Transform controls = gui.Find("Hud/Content/DriveControls/Shown");
		DriveButton(controls, "Throttle", typeof(ThrottleButton), new Vector2(300f, -200f));
		DriveButton(controls, "Brake", typeof(BrakeButton), new Vector2(-300f, -200f));
		DriveButton(controls, "FrontRotation", typeof(FrontRotationButton), new Vector2(300f, 0f));
		DriveButton(controls, "BackRotation", typeof(BackRotationButton), new Vector2(-300f, 0f));
		Text(controls, "Score", typeof(DriveModeScoreLabel));
		Hud(controls);
		Finish(gui.Find("LevelFinishWindow"));
	}

	/// <summary>While driving: the counting score, the stunt texts, the speedometer and the points of each smashed obstacle.</summary>
	private static void Hud(Transform controls)
	{
		GameObject counter = Text(controls, "ScoreCounter", typeof(DriveModeScoreDisplay));
		counter.GetComponent<DriveModeScoreDisplay>().scoreText = counter.GetComponent<UnityEngine.UI.Text>();

		var stunts = Make.Object("Stunts", controls, typeof(AirStuntScoreDisplay)).GetComponent<AirStuntScoreDisplay>();
		stunts.accumulatedScoreText = Make.Object("Accumulated", stunts.transform, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		stunts.successScoreText = Make.Object("Success", stunts.transform, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		stunts.failScoreText = Make.Object("Fail", stunts.transform, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
		stunts.stuntPopupText = Text(stunts.transform, "Popup", typeof(Animation)).GetComponent<UnityEngine.UI.Text>();

		var speedometer = Make.Object("Speedometer", controls, typeof(Speedometer)).GetComponent<Speedometer>();
		speedometer.needle = Make.Object("Needle", speedometer.transform).transform;

		Make.Object("Destruction", controls, typeof(DestructionScoreDisplay)).GetComponent<DestructionScoreDisplay>().destructionPopupPrefab =
			Make.Prefab("DestructionPopup", popup => Make.Object("Points", popup.transform, typeof(UnityEngine.UI.Text)), typeof(UIInWorldPositioner));
	}

	/// <summary>
	/// The finish screen: the scores counted up, the result, a new highscore and the objectives reached (each score
	/// text named apart from its objective's mark); Replay shows the run's replay on the HUD.
	/// </summary>
	private static void Finish(Transform window)
	{
		window.gameObject.AddComponent<LevelFinishScoreDisplay>();
		Transform content = window.Find("Content");
		LayerButton(content, "Replay", "Screens", "Hud", typeof(ReplayModeButton), typeof(ReplayContextButton));
		content.Find("Replay").GetComponent<ReplayContextButton>().context = ReplayContext.ReplayContexts.FinishScreen;
		TokenText(content, "Total", typeof(TotalScoreText), "LC_LevelFinish_Score", "{score}");
		Text(content, "FlipsScore", typeof(TotalFlipsScoreText));
		Text(content, "AirTime", typeof(TotalAirTimeScoreText));
		Text(content, "GreenStarsScore", typeof(TotalGreenStarsScoreText));
		Text(content, "GreenStarsCount", typeof(TotalGreenStarsCountText));
		Text(content, "Destruction", typeof(TotalDestructionScoreText));
		Make.Set(Shown(content, "Solved", typeof(LevelResultVisibility)), "result", ScoringResult.LevelSolved);
		Make.Set(Shown(content, "Failed", typeof(LevelResultVisibility)), "result", ScoringResult.LevelFailed);
		Shown(content, "NewHighscore", typeof(NewHighscoreVisibility));
		foreach (LevelObjectiveCheckMarkVisibility.LevelObjectiveType objective in Enum.GetValues(typeof(LevelObjectiveCheckMarkVisibility.LevelObjectiveType)))
		{
			((LevelObjectiveCheckMarkVisibility)Shown(content, objective.ToString(), typeof(LevelObjectiveCheckMarkVisibility))).objective = objective;
		}
		FinishObjectives(content);
	}

	/// <summary>The level sheet's row of a level scene, read with the game's own sheet reader.</summary>
	private static LevelConfiguration Row(string scene)
	{
		var levels = new List<LevelConfiguration>();
		Configuration.ReadLines(Boot.Data("Levels"), csv => levels.Add(new LevelConfiguration(csv)));
		return levels.First(l => l.scene == scene);
	}

	/// <summary>A checkpoint with the marks that show it reached by a vehicle and passed by all.</summary>
	private static void CheckpointAt(Transform parent, string name, Vector2 position, Checkpoint.Type type)
	{
		GameObject checkpoint = Trigger(parent, name, position, typeof(Checkpoint));
		Make.Set<Checkpoint>(checkpoint, "type", type);
		// Its reached sound is unset, as a scene file gives an unset string: none plays.
		Make.Set<Checkpoint>(checkpoint, "reachedSfx", string.Empty);
		Shown(checkpoint.transform, "Reached", typeof(CheckpointReachedVisibility));
		Shown(checkpoint.transform, "Passed", typeof(CheckpointPassedVisibility));
	}

	/// <summary>
	/// A vehicle prefab, followed by the cameras and recorded for replays: a body with the chassis, and one wheel at its middle,
	/// a body of its own joined to it. A hard impact of the chassis explodes it, blasting the bridge where the body is and showing
	/// its wreck; its fuse is short, as nothing here stops a crashed vehicle where it crashed. The articulated dump truck's body
	/// and wheel are its tractor, coupled to the trailer behind by a hinge, and explode as a juggernaut.
	/// </summary>
	private static GameObject Vehicle(string id)
	{
		return Make.Prefab(id, prefab =>
		{
			Transform tractor = id == "DumpTruckArticulated" ? Make.Object("Tractor", prefab.transform).transform : prefab.transform;
			GameObject body = Make.Object("Body", tractor, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Vehicle),
				typeof(AirStuntDetector), typeof(GreenStarCollectionDetector), typeof(UnlockItemCollectionDetector), typeof(TordeRel.DetectCollision),
				typeof(VehicleCollisionEffectsMaterialColor), typeof(VehicleCollisionEffects), typeof(ExplodeBridge));
			prefab.GetComponent<VehicleBridgePhysics>().mass = bridgeMass[id];
			if (tractor != prefab.transform)
			{
				// The dump truck's air control turns it fast enough for the four flips of its achievement in a fall into the gorge.
				Make.Set(body.GetComponent<Vehicle>(), "airControlAngularSpeed", 270f);
			}
			Explode(prefab, tractor, body);
			body.layer = LayerMask.NameToLayer("Vehicle");
			var chassisShape = body.GetComponent<CapsuleCollider>();
			chassisShape.direction = 0;
			chassisShape.radius = 0.25f;
			chassisShape.height = 1.6f;
			chassisShape.center = new Vector3(0f, 0.75f, 0f);
			body.GetComponent<VehicleCollisionEffects>().connectedBreakableParts = new Rigidbody[0];
			body.transform.localPosition = new Vector3(0f, 0.5f, 0f);
			var sounds = body.AddComponent<VehicleSounds>();
			sounds.startingSound = "EngineStart";
			sounds.runningSound = "EngineRunning";
			sounds.reachedGoalSound = "VehicleGoal";
			sounds.explodedSound = "VehicleExploded";
			Make.Object("VisualCenter", body.transform, typeof(VisualCenter));
			Shown(body.transform, "Wreck", typeof(ExplosionVisibility));
			GameObject chassis = Make.Object("Chassis", body.transform, typeof(MeshFilter), typeof(MeshRenderer));
			chassis.GetComponent<MeshRenderer>().sharedMaterial = Blank();
			body.GetComponent<VehicleCollisionEffectsMaterialColor>()._mesh = chassis.transform;

			GameObject wheel = Make.Object("Wheel", tractor, typeof(Rigidbody), typeof(CapsuleCollider), typeof(VehicleWheel), typeof(ConfigurableJoint));
			wheel.layer = LayerMask.NameToLayer("VehicleWheel");
			wheel.tag = "VehicleWheel";
			var tyre = wheel.GetComponent<CapsuleCollider>();
			tyre.direction = 2;
			tyre.height = 1f;
			wheel.transform.localPosition = body.transform.localPosition;
			wheel.GetComponent<ConfigurableJoint>().connectedBody = body.GetComponent<Rigidbody>();
			Make.Object("Tyre", wheel.transform, typeof(Animator), typeof(AnimateWheel), typeof(ParticleSystem), typeof(WheelEffect));
			prefab.GetComponent<StuntsReplayRecordable>().prefabId = id;
		}, typeof(VehicleBridgePhysics), typeof(StuntsReplayRecordable));
	}

	/// <summary>
	/// A vehicle's explosion with its fuse and blast: a car's on its root; a juggernaut's on its body, two levels below the root
	/// that holds its coupled parts, with the trailer hinged behind the body, whose material it changes when it blows up.
	/// </summary>
	private static void Explode(GameObject prefab, Transform tractor, GameObject body)
	{
		bool juggernaut = tractor != prefab.transform;
		GameObject holder = juggernaut ? body : prefab;
		holder.AddComponent<TordeRel.Explosion>().delay = 0.5f;
		Component explode = holder.AddComponent(juggernaut ? typeof(ExplodeJuggernaut) : typeof(ExplodeCar));
		Make.Set(explode, "vehicle", body.GetComponent<Vehicle>());
		Make.Set(explode, "prefab", Make.Prefab("Explosion", null));
		Make.Set(explode, "initiatedExplosionEffect", Make.Prefab("Fuse", null));
		if (!juggernaut)
		{
			return;
		}
		Make.Set(explode, "exploded", Blank());
		GameObject trailer = Make.Object("Trailer", prefab.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(HingeJoint), typeof(MeshFilter), typeof(MeshRenderer));
		trailer.transform.localPosition = new Vector3(1.8f, 1.25f, 0f);
		trailer.GetComponent<BoxCollider>().size = new Vector3(1.6f, 0.5f, 1f);
		trailer.GetComponent<HingeJoint>().connectedBody = body.GetComponent<Rigidbody>();
		trailer.GetComponent<MeshRenderer>().sharedMaterial = Blank();
	}

	/// <summary>Static ground: a box of a plane size around a plane position.</summary>
	private static void Ground(Transform parent, string name, Vector2 position, Vector2 size)
	{
		GameObject ground = Make.Object(name, parent, typeof(BoxCollider));
		ground.GetComponent<BoxCollider>().size = new Vector3(2f * size.x, 2f * size.y, 10f);
		ground.transform.position = BridgeController.CoordWorld(position);
	}

	/// <summary>A trigger box at a plane position.</summary>
	private static GameObject Trigger(Transform parent, string name, Vector2 position, params Type[] types)
	{
		GameObject trigger = Make.Object(name, parent, new[] { typeof(BoxCollider) }.Concat(types).ToArray());
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		trigger.transform.position = BridgeController.CoordWorld(position);
		return trigger;
	}

	/// <summary>An on-screen hold button: a finger down on it holds its input, lifting releases it.</summary>
	private static void DriveButton(Transform parent, string name, Type type, Vector2 position)
	{
		GameObject button = Make.Object(name, parent, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button), type, typeof(ThrottleBrakeButtonClicker));
		button.transform.localPosition = position;
	}
}
