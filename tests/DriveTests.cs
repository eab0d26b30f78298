using System.Linq;
using System.Reflection;
using OldFingerGestures;
using TordeRel;
using UnityEngine;
using Xunit;

public class DriveTests
{
	const string hud = "LevelGUI/Hud/Content/";

	static string save;

	static void Level(string id = "Level01")
	{
		save = Play.Start();
		Play.Reached(id);
		Play.StartLevel(id);
	}

	/// <summary>Starts the first level and builds a road from bank to bank.</summary>
	static void Road(string id = "Level01")
	{
		Level(id);
		Play.Drag(Scenes.anchors[0], Scenes.anchors[0] + new Vector2(2f, 0f));
		Play.Drag(Scenes.anchors[0] + new Vector2(2f, 0f), Scenes.anchors[1]);
	}


	/// <summary>Drives onto the road with the throttle key held for a second, and keeps it held.</summary>
	static Vehicle Throttle()
	{
		Road();
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(1f);
		return Car();
	}

	internal static Vehicle Car()
	{
		return Play.The<Vehicles>().spawnedVehicles.Single();
	}

	/// <summary>The host's part: the vehicle's body enters the trigger of the level object at the path.</summary>
	internal static void Enter(string path, Vehicle car)
	{
		GameObject.Find(path).SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
	}

	/// <summary>Turns the falling vehicle the given times around, as a jump would.</summary>
	static Vehicle Spin(Vehicle car, int turns)
	{
		for (float time = 0f; time < turns / 0.75f - 0.2f; time += Host.frameDeltaTime)
		{
			car.GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 1.5f * Mathf.PI);
			Host.RunFrames(1);
		}
		car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		return car;
	}

	/// <summary>The host's part: the vehicle touches flat ground.</summary>
	static void Land(Vehicle car)
	{
		car.SendMessage("OnCollisionStay", new Collision { contacts = new[] { new ContactPoint(car.transform.position, Vector3.up, null, null) } });
		Host.RunFrames(2);
	}

	/// <summary>The vehicle enters a trigger, and the level ends failed with nothing stored.</summary>
	static void Failed(string trigger, Vehicle car)
	{
		Enter(trigger, car);
		Host.RunSeconds(1f);
		Assert.Equal(ScoringResult.LevelFailed, Play.The<Scoring>().result);
		Assert.True(Play.Shows("LevelGUI/LevelFinishWindow/Content/Failed"));
		Assert.False(Play.The<Levels>().selectedLevel.isPassed);
	}

	static Vector2 At(Vehicle vehicle)
	{
		return BridgeController.CoordPlane(vehicle.transform.position);
	}

	[Fact]
	public void OnDriveTheLevelsVehicleSpawnsAtTheStartDrivesOnTheRoadWithThrottleAndIsRemovedInBuild()
	{
		Road();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		Assert.Equal("PickupTruck", car.transform.root.name.Replace("(Clone)", ""));
		Assert.Equal(Scenes.anchors[0].x, At(car).x, 1);

		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.True(At(car).x > Scenes.anchors[0].x + 0.5f, "moved to " + At(car));
		Assert.True(At(car).y > -0.5f, "fell to " + At(car));

		Play.Click(hud + "Build");
		Assert.False(Play.The<Vehicles>().hasSpawnedVehicles);
		Assert.Null(Play.The<Vehicle>());
	}

	[Fact]
	public void DrivingOverTheBridgeThroughTheUnlockItemAndAnObstacleToTheFinishPassesTheLevelWithItsHighscore()
	{
		Vehicle car = Throttle();
		Enter("GameRoot/Obstacle", car);
		const string popup = hud + "DriveControls/Shown/Destruction/DestructionPopup(Clone)";
		Assert.Equal(Play.The<DestructionScorer>().GetTotalDestructionScore(0).ToString(), Play.TextAt(popup + "/Points"));
		Host.RunFrames(1);
		Vector2 shownAt = Play.At("LevelGUI").GetComponent<Camera>().WorldToScreenPoint(Play.At(popup).transform.position);
		Assert.True(Vector2.Distance(Play.ScreenAt(Scenes.obstacleAt), shownAt) < 1f, "pops up at " + shownAt);
		Enter("GameRoot/UnlockItem", car);
		Enter("GameRoot/Finish", car);
		Assert.True(Play.Shows("GameRoot/Finish/Reached") && Play.Shows("GameRoot/Finish/Passed"));
		Assert.False(Play.Shows("GameRoot/GreenStar/Reached"));
		Host.RunSeconds(1f);
		Input.SetKey(KeyCode.UpArrow, false);

		var scoring = Play.The<Scoring>();
		Assert.Equal(LevelState.LevelFinish, Play.The<LevelStateMachine>().state);
		Assert.Equal(ScoringResult.LevelSolved, scoring.result);
		Assert.True(scoring.totalScore > 0);
		Level level = Play.The<Levels>().selectedLevel;
		Assert.True(level.isPassed);
		Assert.Equal(scoring.totalScore, level.score);
		Assert.Equal(1, level.collectedUnlockItems);

		const string finish = "LevelGUI/LevelFinishWindow/Content/";
		Assert.Equal("Score: 0", Play.TextAt(finish + "Total"));
		Host.RunSeconds(3f);
		Assert.Equal("Score: " + scoring.totalScore, Play.TextAt(finish + "Total"));
		Assert.Equal(Play.The<DestructionScorer>().GetTotalDestructionScore(level.configuration.budget).ToString(), Play.TextAt(finish + "Destruction"));
		Assert.NotEqual("0", Play.TextAt(finish + "Destruction"));
		Assert.True(Play.Shows(finish + "Solved"));
		Assert.False(Play.Shows(finish + "Failed"));
		Assert.True(Play.Shows(finish + "NewHighscore"));
		Assert.True(Play.Shows(finish + "ReachFinish"));
		Assert.True(Play.Shows(finish + "Score"));
		Assert.True(Play.Shows(finish + "GreenStars") && Play.Shows(finish + "Flips"));

		int highscore = level.score;
		Play.Click(finish + "Retry");
		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);
		Enter("GameRoot/Finish", Car());
		Host.RunSeconds(1f);
		Assert.Equal(ScoringResult.LevelSolved, scoring.result);
		Assert.False(Play.Shows(finish + "NewHighscore"));
		Assert.Equal(highscore, level.score);
		Play.Restart(save);
		Assert.Equal(highscore, Play.The<Levels>().levels.First(l => l.configuration.id == "Level01").score);
	}

	[Fact]
	public void TheFinishScreensReplayShowsTheFinishedRunAndItsFinishButtonReturnsWithoutCountingAgain()
	{
		Vehicle car = Throttle();
		Enter("GameRoot/Obstacle", car);
		Enter("GameRoot/Finish", car);
		Input.SetKey(KeyCode.UpArrow, false);
		Host.RunSeconds(4f);
		const string finish = "LevelGUI/LevelFinishWindow/Content/";
		string total = Play.TextAt(finish + "Total");
		Assert.NotEqual("Score: 0", total);

		Play.Click(finish + "Replay");
		Assert.Equal(LevelState.LevelFinishReplay, Play.The<LevelStateMachine>().state);
		Assert.True(((TordeRel.Replay.IReplayPlayer)Play.The<TordeRel.Replay.TordeRelReplay.TordeRelReplayPlayer>()).isPlaying);
		Assert.True(Play.Shows(hud + "ReplayControls"));

		Play.Click(hud + "ReplayControls/Shown/Finish");
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelFinishWindow"));
		Assert.Equal(total, Play.TextAt(finish + "Total"));
	}

	[Fact]
	public void SmashedPickupsAndRedExplosiveBarrelsCountTowardsTheirAchievements()
	{
		Play.Start();
		Play.Click("MainMenuGUI/Services/GamersNetworkLogIn");
		var network = Play.The<GamersNetworkImplementation_PGSAndroid>();
		Statistics statistics = Play.The<Profile>().statistics;
		statistics.pickupDestructions = Achievements.pickupDestructionsThreshold - 1;
		statistics.redExplosiveBarrelsDestroyed = Achievements.redExplosiveBarrelsDestroyedThreshold - 1;
		Play.StartSelectedLevel();
		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);

		Enter("GameRoot/Obstacle", Car());
		Assert.Equal(Achievements.pickupDestructionsThreshold - 1, statistics.pickupDestructions);
		Enter("GameRoot/Pickup", Car());
		Assert.Equal(100, network.achievements["insurancenightmare"]);
		Assert.False(network.achievements.ContainsKey("explosivesexpert"));
		Enter("GameRoot/RedExplosiveBarrel", Car());
		Assert.Equal(100, network.achievements["explosivesexpert"]);
	}

	[Fact]
	public void FallingIntoTheFailZoneFailsTheLevelAndStoresNothing()
	{
		Road();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		car.transform.root.position += Vector3.up * 20f;
		Host.RunSeconds(1f);
		Failed("GameRoot/FailZone", car);
		Assert.False(Play.Shows("LevelGUI/LevelFinishWindow/Content/ReachFinish"));
	}

	[Fact]
	public void AFlipWithAirTimeScoresOnLandingAndAGreenStarIsCollected()
	{
		Level();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		Host.RunSeconds(0.5f);
		Assert.False(car.hasGroundContact);
		Enter("GameRoot/GreenStar", car);
		Spin(car, 1);
		Assert.Equal("Frontflip +2200", Play.TextAt(hud + "DriveControls/Shown/Stunts/Popup"));
		Land(car);
		Assert.Equal((2200 + 1000).ToString(), Play.TextAt(hud + "DriveControls/Shown/Stunts/Success"));

		var stunts = Play.The<StuntScorer>();
		Assert.True(car.hasGroundContact);
		Assert.Equal(1, stunts.totalFlips);
		Assert.Equal(stunts.frontFlipScore, stunts.totalFlipsScore);
		Assert.Equal(Play.The<Scoring>().airTimeScorePerSecond, stunts.totalAirtimeScore);
		Assert.Equal(1, stunts.totalGreenStars);
		Assert.Equal(Play.The<Scoring>().driveModeScore.ToString(), Play.TextAt(hud + "DriveControls/Shown/Score"));
		Assert.Equal(stunts.totalFlipsScore + stunts.totalAirtimeScore + stunts.totalStarsScore, Play.The<Scoring>().driveModeScore);
		Host.RunSeconds(1.5f);
		Assert.Equal(Play.TextAt(hud + "DriveControls/Shown/Score"), Play.TextAt(hud + "DriveControls/Shown/ScoreCounter"));
	}

	/// <summary>A finger held on an on-screen drive button for the given seconds (and what is checked before it lifts).</summary>
	static void Hold(string button, float seconds, System.Action whileHeld = null)
	{
		Vector2 position = Play.At("LevelGUI").GetComponent<Camera>().WorldToScreenPoint(Play.At(hud + "DriveControls/Shown/" + button).transform.position);
		FingerGestures.Press(position);
		Host.RunSeconds(seconds);
		whileHeld?.Invoke();
		FingerGestures.Release(position);
		Host.RunFrames(1);
	}

	[Fact]
	public void HoldingTheOnScreenThrottleDrivesAndHoldingBrakeSlowsDown()
	{
		Road();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		Quaternion needle = Play.At(hud + "DriveControls/Shown/Speedometer/Needle").transform.rotation;
		Hold("Throttle", 1f, () =>
		{
			Assert.Equal(15f, car.GetComponentInChildren<ParticleSystem>().emissionRate);
			Assert.True(car.GetComponentInChildren<Animator>().speed > 0f);
		});
		Assert.NotEqual(needle, Play.At(hud + "DriveControls/Shown/Speedometer/Needle").transform.rotation);
		float speed = car.GetComponent<Rigidbody>().velocity.magnitude;
		Assert.True(At(car).x > Scenes.anchors[0].x + 0.2f, "moved to " + At(car));
		Assert.False(Play.The<ThrottleBrakeInput>().isUserAccelerating);

		Hold("Brake", 0.3f);
		Assert.True(car.isBraking);
		Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude < speed);
	}

	[Fact]
	public void InALevelWithAirControlTheRotationButtonsTurnTheVehicleInTheAirOnly()
	{
		Level("Level05");
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		Assert.Equal("DumpTruckArticulated", car.transform.root.name.Replace("(Clone)", ""));
		Host.RunSeconds(0.5f);
		Quaternion before = car.transform.rotation;
		Hold("FrontRotation", 0.5f);
		float turned = Quaternion.Angle(before, car.transform.rotation);
		Assert.True(turned > 10f, "turned " + turned);

		Level("Level01");
		Play.Click(hud + "Drive");
		car = Car();
		Host.RunSeconds(0.5f);
		before = car.transform.rotation;
		Hold("FrontRotation", 0.5f);
		Assert.Equal(0f, Quaternion.Angle(before, car.transform.rotation), 1);
	}

	[Fact]
	public void FiveFlipsInOneJumpWithThePickupTruckAndFlipsCountedOverAllRunsReportAchievementsToTheSignedInNetwork()
	{
		Play.Start();
		Play.Click("MainMenuGUI/Services/GamersNetworkLogIn");
		var network = Play.The<GamersNetworkImplementation_PGSAndroid>();
		Play.StartSelectedLevel();
		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);
		Land(Spin(Car(), 4));
		Assert.False(network.achievements.ContainsKey("eighteenhundred"));

		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);
		Land(Spin(Car(), 5));
		Assert.Equal(5, Play.The<StuntScorer>().totalFlips);
		Assert.Equal(100, network.achievements["eighteenhundred"]);
		Assert.Equal(9, Play.The<Profile>().statistics.flips);
		Assert.False(network.achievements.ContainsKey("feelingdizzy"));

		Play.The<Profile>().statistics.flips = Achievements.flipsTheshold - 1;
		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);
		Land(Spin(Car(), 1));
		Assert.Equal(100, network.achievements["feelingdizzy"]);
	}

	[Fact]
	public void AHardImpactExplodesTheVehicleWhichThenNoLongerDrives()
	{
		Vehicle car = Throttle();
		var wall = new GameObject("Wall", typeof(BoxCollider));
		Vector3 velocity = car.GetComponent<Rigidbody>().velocity;
		car.SendMessage("OnCollisionEnter", new Collision { collider = wall.GetComponent<Collider>(), contacts = new[] { new ContactPoint(car.transform.position, -velocity.normalized, null, null) } });
		Assert.True(car.isExploded);

		Host.RunSeconds(2.5f);
		Assert.Equal(0f, car.Acceleration);
		Assert.True(car.GetComponent<Rigidbody>().velocity.y > 2f, "blown at " + car.GetComponent<Rigidbody>().velocity);
		Input.SetKey(KeyCode.UpArrow, false);
	}

	[Fact]
	public void TheThrottleStartsTheEngineWhoseSoundFollowsTheSmoothedThrottleUntilTheVehicleIsRemoved()
	{
		Road();
		Play.Click(hud + "Drive");
		Assert.False(AudioController.IsPlaying("EngineRunning"));
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Assert.True(AudioController.IsPlaying("EngineRunning"));
		var sounds = Car().GetComponent<VehicleSounds>();
		var engine = (AudioObject)typeof(VehicleSounds).GetField("vehicleRunningSound", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sounds);

		// Let go, the throttle is soon down to nothing, while the engine quietens more slowly.
		Input.SetKey(KeyCode.UpArrow, false);
		Host.RunSeconds(1.5f);
		Assert.Equal(0f, Play.The<ThrottleBrakeInput>().throttleBrakeValue);
		Assert.True(engine.volume > sounds.runningSoundMinVolume + 0.005f, "volume " + engine.volume);

		Play.Click(hud + "Build");
		Assert.False(AudioController.IsPlaying("EngineRunning"));
	}

	[Fact]
	public void AFallIntoTheWaterSplashesAtItsSurfaceWithASoundThatEndsSoTheNextFallIsHeardToo()
	{
		Vehicle car = Throttle();
		Enter("GameRoot/Water", car);
		Assert.True(AudioController.IsPlaying("WaterSplash"));
		Assert.Equal(BridgeController.CoordWorld(Scenes.water).y, GameObject.Find("Splash(Clone)").transform.position.y);

		Host.RunSeconds(1f);
		Assert.False(AudioController.IsPlaying("WaterSplash"));
		Enter("GameRoot/Water", car);
		Assert.True(AudioController.IsPlaying("WaterSplash"));
		Input.SetKey(KeyCode.UpArrow, false);
	}

	/// <summary>The lowest the road's middle joint sinks within a second.</summary>
	static float Sag()
	{
		Transform middle = Play.The<BridgeController>().GetJointAt(Vector2.zero).transform;
		float lowest = 0f;
		for (int frame = 0; frame < 60; frame++)
		{
			Host.RunFrames(1);
			lowest = Mathf.Min(lowest, middle.position.y);
		}
		return lowest;
	}

	[Fact]
	public void TheVehicleOnTheRoadLoadsTheBridge()
	{
		Road();
		Play.Click(hud + "Simulate");
		float empty = Sag();
		Play.Click(hud + "EndSimulation");
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(0.4f);
		Input.SetKey(KeyCode.UpArrow, false);
		float loaded = Sag();
		Assert.True(loaded < empty - 0.005f, loaded + " " + empty + " " + At(Car()));
	}

	[Fact]
	public void ReachingTheFinishWithoutTheRequiredGreenStarsFailsTheLevel()
	{
		Road("Level05");
		Play.Click(hud + "Drive");
		Failed("GameRoot/Finish", Car());
		Assert.True(Play.Shows("LevelGUI/LevelFinishWindow/Content/ReachFinish"));
		Assert.False(Play.Shows("LevelGUI/LevelFinishWindow/Content/GreenStars"));
	}

	[Fact]
	public void ACrashInsteadOfALandingLosesTheQueuedFlip()
	{
		Level();
		Play.Click(hud + "Drive");
		Host.RunSeconds(0.5f);
		Vehicle car = Spin(Car(), 1);
		var ground = new GameObject("Ground", typeof(BoxCollider));
		car.SendMessage("OnCollisionEnter", new Collision { collider = ground.GetComponent<Collider>(), contacts = new[] { new ContactPoint(car.transform.position, Vector3.up, null, null) } });
		Host.RunSeconds(0.5f);

		Assert.True(car.isExploded);
		Assert.Equal(0, Play.The<StuntScorer>().totalFlips);
		Assert.Equal((Play.The<StuntScorer>().frontFlipScore + Play.The<Scoring>().airTimeScorePerSecond).ToString(), Play.TextAt(hud + "DriveControls/Shown/Stunts/Fail"));
		Assert.Equal(0, Play.The<StuntScorer>().totalAirtimeScore);
	}
}
