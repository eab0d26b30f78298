/*
 * End-to-end tests of drive mode: each test starts a game through Play, opens a level, often
 * builds a road by dragging between the scene's anchors, presses Drive, then holds keys or
 * on-screen buttons while Host advances simulated time. It then checks the vehicle, scoring, HUD
 * text, saved progress and network achievements. Small helpers build on each other: Level opens a
 * level, BuildRoad and Road lay the bridge, ToTheFinish, Throttle, Flips and IntoTheWall drive,
 * and RunUntil polls a condition frame by frame. A key set with Input.SetKey stays down until it
 * is set false, so each helper releases what it presses unless its summary says otherwise.
 */
using System.Linq;
using System.Reflection;
using OldFingerGestures;
using TordeRel;
using UnityEngine;
using Xunit;

public class DriveTests
{
	/// <summary>
	/// Prefix of every drive-mode button and label path below, e.g. hud + "Drive".
	/// </summary>
	const string hud = "LevelGUI/Hud/Content/";

	/// <summary>
	/// Savegame returned by the latest Play.Start in Level or in the start-speed test, which
	/// Play.Restart uses to check what was stored.
	/// </summary>
	static string save;

	/// <summary>
	/// Always starts a fresh game, so every call discards earlier progress and replaces save;
	/// Play.Reached is called for the same id before Play.StartLevel.
	/// </summary>
	static void Level(string id = "Level01")
	{
		save = Play.Start();
		Play.Reached(id);
		Play.StartLevel(id);
	}

	/// <summary>Starts a level (the first unless given) and builds a road from bank to bank, of wood unless given.</summary>
	static void Road(string id = "Level01", BridgeLinkType material = BridgeLinkType.Wood)
	{
		Level(id);
		BuildRoad(material);
	}

	/// <summary>Builds a road from bank to bank in two pieces.</summary>
	internal static void BuildRoad(BridgeLinkType material = BridgeLinkType.Wood)
	{
		// The path takes the enum value's name, so Wood clicks BuildControls/Shown/Wood/Shown.
		Play.Click(hud + "BuildControls/Shown/" + material + "/Shown");
		// The first piece runs 2 units right of the start anchor and the second joins that point
		// to the far anchor, so both pieces share a joint 2 units in.
		Play.Drag(Scenes.anchors[0], Scenes.anchors[0] + new Vector2(2f, 0f));
		Play.Drag(Scenes.anchors[0] + new Vector2(2f, 0f), Scenes.anchors[1]);
	}

	/// <summary>Drives on the road built from the start over the bridge to the finish, with the throttle held, until the level ends.</summary>
	internal static void ToTheFinish()
	{
		// The throttle is held for 2.5 s, then one more second runs with it released, so later
		// drives start without throttle.
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2.5f);
		Input.SetKey(KeyCode.UpArrow, false);
		Host.RunSeconds(1f);
	}

	/// <summary>Runs frames until the condition holds, for twenty seconds at most.</summary>
	static void RunUntil(System.Func<bool> condition)
	{
		// 1200 frames is the twenty-second cap, i.e. 60 frames a second. The condition is checked
		// before each frame, so one already true runs no frames; on timeout the loop simply stops
		// without failing and leaves the caller's assertions to catch it.
		for (int frame = 0; frame < 1200 && !condition(); frame++)
		{
			Host.RunFrames(1);
		}
	}


	/// <summary>Drives onto the road with the throttle key held for a second, and keeps it held.</summary>
	static Vehicle Throttle()
	{
		// Road always opens Level01 with a wooden road, and UpArrow is left held, so callers must
		// release it.
		Road();
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(1f);
		return Car();
	}

	static Vehicle Car()
	{
		// Single throws unless exactly one vehicle is spawned, so every caller also checks that a
		// drive spawns one and only one.
		return Play.The<Vehicles>().spawnedVehicles.Single();
	}

	/// <summary>
	/// Drives off the start of a level with air control and no road into the gorge, and holds the right arrow, a rotation key,
	/// while the vehicle falls, until the HUD counts the given flips' score.
	/// </summary>
	static Vehicle Flips(int flips)
	{
		// Callers open a level without building, so the vehicle drives off the start into the
		// gorge.
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.RightArrow, true);
		const string accumulated = hud + "DriveControls/Shown/Stunts/Accumulated";
		// Waits until the label reads flips times backFlipScore, e.g. 3 flips show three back-flip
		// scores. Find comes first so TextAt is only called once the label exists.
		RunUntil(() => GameObject.Find(accumulated) != null && Play.TextAt(accumulated) == (flips * Play.The<StuntScorer>().backFlipScore).ToString());
		// Released as soon as the count is reached, so no further flip starts before landing.
		Input.SetKey(KeyCode.RightArrow, false);
		return Car();
	}

	/// <summary>Runs until the vehicle's wheel touches the gorge's floor.</summary>
	static void Land(Vehicle car)
	{
		// Capped at twenty seconds by RunUntil, like every wait here.
		RunUntil(() => car.hasGroundContact);
	}

	/// <summary>The level ends failed with nothing stored.</summary>
	static void Failed()
	{
		Assert.Equal(ScoringResult.LevelFailed, Play.The<Scoring>().result);
		Assert.True(Play.Shows("LevelGUI/LevelFinishWindow/Content/Failed"));
		// The level not being passed shows nothing was stored for it.
		Assert.False(Play.The<Levels>().selectedLevel.isPassed);
	}

	static Vector2 At(Vehicle vehicle)
	{
		// Maps the world position to the bridge plane's 2D coordinates, the space Scenes.anchors
		// are given in, so the two can be compared.
		return BridgeController.CoordPlane(vehicle.transform.position);
	}

	[Fact]
	public void OnDriveTheLevelsVehicleSpawnsAtTheStartDrivesOnTheRoadWithThrottleAndIsRemovedInBuild()
	{
		Road();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		// Spawned instances carry a "(Clone)" suffix; stripping it leaves the prefab's name.
		Assert.Equal("PickupTruck", car.transform.root.name.Replace("(Clone)", ""));
		// Precision 1 compares to one decimal place.
		Assert.Equal(Scenes.anchors[0].x, At(car).x, 1);

		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Input.SetKey(KeyCode.UpArrow, false);
		// Two seconds of throttle must carry it over half a unit past the start, and y above -0.5
		// shows it stayed on the road rather than falling.
		Assert.True(At(car).x > Scenes.anchors[0].x + 0.5f, "moved to " + At(car));
		Assert.True(At(car).y > -0.5f, "fell to " + At(car));

		// Going back to build removes the vehicle: the service reports none and no Vehicle is left
		// in the scene.
		Play.Click(hud + "Building/Build");
		Assert.False(Play.The<Vehicles>().hasSpawnedVehicles);
		Assert.Null(Play.The<Vehicle>());
	}

	[Fact]
	public void DrivingOverTheBridgeThroughTheUnlockItemAndAnObstacleToTheFinishPassesTheLevelWithItsHighscoreAndUnlocksTheNext()
	{
		Road();
		// The next level starts locked, so the later check shows that passing unlocked it.
		Assert.False(Play.The<Levels>().selectedLevel.next.isUnlocked);
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		const string popup = hud + "DriveControls/Shown/Destruction/DestructionPopup(Clone)";
		// The popup appears when the vehicle smashes the obstacle; its points equal the
		// destruction total for argument 0.
		RunUntil(() => GameObject.Find(popup) != null);
		Assert.Equal(Play.The<DestructionScorer>().GetTotalDestructionScore(0).ToString(), Play.TextAt(popup + "/Points"));
		Host.RunFrames(1);
		// Both points are compared in screen pixels, the popup projected through the LevelGUI
		// camera, within 5 pixels of the obstacle.
		Vector2 shownAt = Play.At("LevelGUI").GetComponent<Camera>().WorldToScreenPoint(Play.At(popup).transform.position);
		// It places itself in Update, a frame behind the drive camera that follows the vehicle.
		Assert.True(Vector2.Distance(Play.ScreenAt(Scenes.obstacleAt), shownAt) < 5f, "pops up at " + shownAt);
		Host.RunSeconds(1f);
		// A second later the finish is reached and passed, while the green star, which lies in the
		// gorge, is not reached from the road.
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
		Assert.True(level.next.isUnlocked);
		Assert.Equal(scoring.totalScore, level.score);
		// The bridge scores too: 10 a unit of money left and, built of the level's own materials, half of 10000 and its budget.
		Assert.Equal(scoring.driveModeScore + 10 * (level.configuration.budget - scoring.GetSpentMoney()) + (10000 + level.configuration.budget) / 2,
			scoring.totalScore);
		// The unlock item on the road counts exactly once.
		Assert.Equal(1, level.collectedUnlockItems);

		const string finish = "LevelGUI/LevelFinishWindow/Content/";
		// The window counts the total up from zero: right away it reads 0, and after three seconds
		// it shows the full score.
		Assert.Equal("Score: 0", Play.TextAt(finish + "Total"));
		Host.RunSeconds(3f);
		Assert.Equal("Score: " + scoring.totalScore, Play.TextAt(finish + "Total"));
		// The window's destruction line uses the budget as the argument, unlike the popup's 0, and
		// must not be zero.
		Assert.Equal(Play.The<DestructionScorer>().GetTotalDestructionScore(level.configuration.budget).ToString(), Play.TextAt(finish + "Destruction"));
		Assert.NotEqual("0", Play.TextAt(finish + "Destruction"));
		Assert.True(Play.Shows(finish + "Solved"));
		Assert.False(Play.Shows(finish + "Failed"));
		Assert.True(Play.Shows(finish + "NewHighscore"));
		Assert.True(Play.Shows(finish + "ReachFinish"));

		// Kept from the first run to show the second run changes neither.
		int highscore = level.score, destruction = Play.The<DestructionScorer>().GetTotalDestructionScore(0);
		// Retry keeps the level and its road; the identical second run repeats the destruction
		// score and solves the level again but does not beat the highscore, so no new-highscore
		// badge shows and the score stays.
		Play.Click(finish + "Retry");
		Play.Click(hud + "Drive");
		ToTheFinish();
		Assert.Equal(destruction, Play.The<DestructionScorer>().GetTotalDestructionScore(0));
		Assert.Equal(ScoringResult.LevelSolved, scoring.result);
		Assert.False(Play.Shows(finish + "NewHighscore"));
		Assert.Equal(highscore, level.score);
		// Reloading the savegame from the start of the test shows Level01's highscore was stored.
		Play.Restart(save);
		Assert.Equal(highscore, Play.The<Levels>().levels.First(l => l.configuration.id == "Level01").score);
	}

	[Fact]
	public void TheFinishScreensReplayShowsTheFinishedRunAndItsFinishButtonReturnsWithoutCountingAgain()
	{
		Road();
		Play.Click(hud + "Drive");
		ToTheFinish();
		// Four more seconds let the finish window finish counting its total up.
		Host.RunSeconds(4f);
		const string finish = "LevelGUI/LevelFinishWindow/Content/";
		string total = Play.TextAt(finish + "Total");
		Assert.NotEqual("Score: 0", total);

		// Replay switches the state machine to LevelFinishReplay, starts the replay player and
		// shows the replay controls.
		Play.Click(finish + "Replay");
		Assert.Equal(LevelState.LevelFinishReplay, Play.The<LevelStateMachine>().state);
		Assert.True(((TordeRel.Replay.IReplayPlayer)Play.The<TordeRel.Replay.TordeRelReplay.TordeRelReplayPlayer>()).isPlaying);
		Assert.True(Play.Shows(hud + "ReplayControls"));

		// The replay's Finish button goes back to the finish window with the same total, so
		// nothing is counted twice.
		Play.Click(hud + "ReplayControls/Shown/Finish");
		Assert.True(Play.The<LayerManager>().IsSet("Screens", "LevelFinishWindow"));
		Assert.Equal(total, Play.TextAt(finish + "Total"));
	}

	[Fact]
	public void SmashedPickupsAndRedExplosiveBarrelsCountTowardsTheirAchievements()
	{
		Play.Start();
		// Signing in first makes achievement reports reach the network object, whose achievements
		// map is read below.
		Play.Click("MainMenuGUI/Services/GamersNetworkLogIn");
		var network = Play.The<GamersNetworkImplementation_PGSAndroid>();
		Statistics statistics = Play.The<Profile>().statistics;
		// Both counters start one short of their thresholds, so one smashed pickup and one red
		// barrel in this drive reach them.
		statistics.pickupDestructions = Achievements.pickupDestructionsThreshold - 1;
		statistics.redExplosiveBarrelsDestroyed = Achievements.redExplosiveBarrelsDestroyedThreshold - 1;
		Play.StartSelectedLevel();
		BuildRoad();
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Input.SetKey(KeyCode.UpArrow, false);

		Assert.Equal(Achievements.pickupDestructionsThreshold, statistics.pickupDestructions);
		Assert.Equal(100, network.achievements["insurancenightmare"]);
		Assert.Equal(100, network.achievements["explosivesexpert"]);
	}

	[Fact]
	public void FallingIntoTheGorgeThroughItsGreenStarFailsTheLevelAndStoresNothing()
	{
		// No road is built, so the vehicle falls into the gorge.
		Level();
		Play.Click(hud + "Drive");
		// After 1.5 s it has passed the green star; one second later the HUD score equals exactly
		// the green star score.
		Host.RunSeconds(1.5f);
		Assert.True(Play.Shows("GameRoot/GreenStar/Reached"));
		Host.RunSeconds(1f);
		Assert.Equal(Play.The<StuntScorer>().greenStarScore.ToString(), Play.TextAt(hud + "DriveControls/Shown/ScoreCounter"));
		// Six more seconds let the fall end the level.
		Host.RunSeconds(6f);
		Failed();
		Assert.False(Play.Shows("LevelGUI/LevelFinishWindow/Content/ReachFinish"));
	}

	[Fact]
	public void AFlipWithTheRotationKeyInAFallIntoTheGorgeScoresWithTheAirTimeOnLanding()
	{
		// Level05 has air control, and its start runs straight into the gorge.
		Level("Level05");
		// Flips(1) returns as soon as one back flip's score shows, while the vehicle is still in
		// the air.
		Vehicle car = Flips(1);
		Assert.False(car.hasGroundContact);
		Assert.Equal("Backflip +2200", Play.TextAt(hud + "DriveControls/Shown/Stunts/Popup"));
		Land(car);

		var stunts = Play.The<StuntScorer>();
		Assert.Equal(1, stunts.totalFlips);
		Assert.Equal(stunts.backFlipScore, stunts.totalFlipsScore);
		// Six seconds of airtime at airTimeScorePerSecond are expected for this fall.
		Assert.Equal(6 * Play.The<Scoring>().airTimeScorePerSecond, stunts.totalAirtimeScore);
		// The success label and the drive-mode score are both the sum of flips and airtime.
		Assert.Equal((stunts.totalFlipsScore + stunts.totalAirtimeScore).ToString(), Play.TextAt(hud + "DriveControls/Shown/Stunts/Success"));
		Assert.Equal(Play.The<Scoring>().driveModeScore.ToString(), Play.TextAt(hud + "DriveControls/Shown/Score"));
		Assert.Equal(stunts.totalFlipsScore + stunts.totalAirtimeScore, Play.The<Scoring>().driveModeScore);
	}

	/// <summary>A finger held on an on-screen drive button for the given seconds (and what is checked before it lifts).</summary>
	static void Hold(string button, float seconds, System.Action whileHeld = null)
	{
		// The button's world position is projected through the LevelGUI camera to the screen point
		// the finger presses.
		Vector2 position = Play.At("LevelGUI").GetComponent<Camera>().WorldToScreenPoint(Play.At(hud + "DriveControls/Shown/" + button).transform.position);
		FingerGestures.Press(position);
		Host.RunSeconds(seconds);
		// whileHeld runs after the hold and before the release, so it sees the pressed state and
		// its own time adds to the hold.
		whileHeld?.Invoke();
		FingerGestures.Release(position);
		// One frame after release so the input has lifted before the caller's checks.
		Host.RunFrames(1);
	}

	[Fact]
	public void HoldingTheOnScreenThrottleDrivesAndHoldingBrakeSlowsDown()
	{
		Road();
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		// Needle rotation before driving, to show the speedometer moved.
		Quaternion needle = Play.At(hud + "DriveControls/Shown/Speedometer/Needle").transform.rotation;
		Hold("Throttle", 1f, () =>
		{
			// While throttle is pressed, the vehicle's particle system emits at 15 and its
			// animator runs.
			Assert.Equal(15f, car.transform.root.GetComponentInChildren<ParticleSystem>().emissionRate);
			Assert.True(car.transform.root.GetComponentInChildren<Animator>().speed > 0f);
		});
		Assert.NotEqual(needle, Play.At(hud + "DriveControls/Shown/Speedometer/Needle").transform.rotation);
		float speed = car.GetComponent<Rigidbody>().velocity.magnitude;
		Assert.True(At(car).x > Scenes.anchors[0].x + 0.2f, "moved to " + At(car));
		// Lifting the finger ends acceleration.
		Assert.False(Play.The<ThrottleBrakeInput>().isUserAccelerating);

		// 0.3 s of brake sets isBraking and drops the speed below that measured after the
		// throttle.
		Hold("Brake", 0.3f);
		Assert.True(car.isBraking);
		Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude < speed);
	}

	[Fact]
	public void ThrottleHeldWhileGoingBackToBuildIsReleasedForTheNextDrive()
	{
		Road();
		Play.Click(hud + "Drive");
		// Build is clicked while the finger still holds Throttle, so the release happens in build
		// mode; the next drive must not keep accelerating.
		Hold("Throttle", 0.5f, () => Play.Click(hud + "Building/Build"));
		Play.Click(hud + "Drive");
		Host.RunSeconds(1f);
		Assert.False(Play.The<ThrottleBrakeInput>().isUserAccelerating);
	}

	[Fact]
	public void InALevelWithAirControlTheRotationButtonsTurnTheVehicleInTheAirOnly()
	{
		Level("Level05");
		Play.Click(hud + "Drive");
		Vehicle car = Car();
		// Level05's vehicle is the articulated dump truck.
		Assert.Equal("DumpTruckArticulated", car.transform.root.name.Replace("(Clone)", ""));
		// Half a second carries it off the start into the air before turning.
		Host.RunSeconds(0.5f);
		float turned = 0f;
		// The turn is measured over the second half-second of the hold, after 0.5 s of full input.
		Hold("FrontRotation", 0.5f, () =>
		{
			Quaternion start = car.transform.rotation;
			Host.RunSeconds(0.5f);
			turned = Quaternion.Angle(start, car.transform.rotation);
		});
		// At full input the dump truck's air control speed, 270 degrees a second, turns it once.
		Assert.InRange(turned, 125f, 140f);

		// On Level01 the same hold leaves the rotation unchanged to one decimal of a degree.
		Level("Level01");
		Play.Click(hud + "Drive");
		car = Car();
		Host.RunSeconds(0.5f);
		Quaternion before = car.transform.rotation;
		Hold("FrontRotation", 0.5f);
		Assert.Equal(0f, Quaternion.Angle(before, car.transform.rotation), 1);
	}

	[Fact]
	public void EachControlVariantIsTheOneOfSomeLevel()
	{
		Level();
		// Opens every level in turn through the HUD's Exit and reads the enabled IControlVariant
		// on GameRoot/Controls; Single fails if a level enables none or several.
		var variants = Play.The<Levels>().levels.Select(level =>
		{
			Play.Click(hud + "Exit");
			Play.Reached(level.configuration.id);
			Play.StartLevel(level.configuration.id);
			return Play.At("GameRoot/Controls").GetComponents<MonoBehaviour>().Single(c => c is IControlVariant && c.enabled).GetType().Name;
		}).ToList();
		// Equal sorted lists need as many levels as variant names, each name appearing exactly
		// once.
		Assert.Equal(System.Enum.GetNames(typeof(ControlVariantSetting)).OrderBy(n => n), variants.OrderBy(n => n));
	}

	[Fact]
	public void InALevelWithStartSpeedTheVehicleDrivesAtTheDraggedSpeedNotOfTheKeysAndPassingItOpensTheNextCampaign()
	{
		// Starts with fullEdition set and keeps the savegame in save.
		save = Play.Start(fullEdition: true);
		Play.Reached("Level03");
		Play.StartLevel("Level03");
		// Level03 opens with a tutorial window that must be dismissed before building.
		Play.Click("LevelGUI/TutorialOkWindow/Content/Ok");
		BuildRoad(BridgeLinkType.Steel);
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(3f);
		Input.SetKey(KeyCode.UpArrow, false);
		// Three seconds of throttle do not decide the level.
		Assert.Equal(ScoringResult.Undecided, Play.The<Scoring>().result);

		Play.Click(hud + "Building/Build");
		// With the start-speed slider at its maximum of 1, the drive passes the level within three
		// seconds without any key.
		Play.Slide(hud + "StartSpeed", 1f);
		Play.Click(hud + "Drive");
		Host.RunSeconds(3f);
		Assert.Equal(ScoringResult.LevelSolved, Play.The<Scoring>().result);
		Play.Click("LevelGUI/LevelFinishWindow/Content/Exit");
		const string campaign = "MainMenuGUI/LevelPackageSelection/Content/Packages/Content/Campaign2/";
		Play.Open("LevelPackageSelection");
		// Passing makes Campaign2's unlock button turn it unlocked.
		Play.Click(campaign + "Locked/Shown/Unlock/Button");
		Assert.True(Play.Shows(campaign + "Unlocked"));
	}

	[Fact]
	public void FourFlipsInOneFallWithTheDumpTruckAndFlipsCountedOverAllRunsReportAchievementsToTheSignedInNetwork()
	{
		Play.Start();
		Play.Click("MainMenuGUI/Services/GamersNetworkLogIn");
		var network = Play.The<GamersNetworkImplementation_PGSAndroid>();
		// The flips of earlier runs, seven short of its achievement.
		Play.The<Profile>().statistics.flips = Achievements.flipsThreshold - 7;
		Play.Reached("Level05");
		Play.StartLevel("Level05");
		// The first run's three flips earn neither achievement; one frame after landing lets
		// reports reach the network.
		Land(Flips(3));
		Host.RunFrames(1);
		Assert.False(network.achievements.ContainsKey("heavyrotation"));
		Assert.False(network.achievements.ContainsKey("feelingdizzy"));

		// Flips clicks Drive again, a new run; its four flips in one fall earn the first
		// achievement, and 7 flips in all bring the statistic from threshold minus 7 up to the
		// threshold.
		Land(Flips(4));
		Host.RunFrames(1);
		Assert.Equal(4, Play.The<StuntScorer>().totalFlips);
		Assert.Equal(100, network.achievements["heavyrotation"]);
		Assert.Equal(Achievements.flipsThreshold, Play.The<Profile>().statistics.flips);
		Assert.Equal(100, network.achievements["feelingdizzy"]);
	}

	/// <summary>
	/// Builds a road from the start a quarter over the gap, held by a beam from the support below, and drives off its end
	/// with the throttle held, into the far bank's wall.
	/// </summary>
	static Vehicle IntoTheWall()
	{
		// Both drags end at the same point, so the road and the beam from anchors[2] share its
		// joint.
		Vector2 end = Scenes.anchors[0] + new Vector2(1f, 0f);
		Play.Drag(Scenes.anchors[0], end);
		Play.Drag(Scenes.anchors[2], end);
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		// Three seconds of throttle carry the vehicle off the road's end; the key is released
		// before returning.
		Host.RunSeconds(3f);
		Input.SetKey(KeyCode.UpArrow, false);
		return Car();
	}

	[Fact]
	public void AHardImpactOnTheFarBanksWallExplodesTheVehicleWhichLosesItsWheelAndNoLongerDrivesAndBlastsTheSignThereOffUntilTheNextDrive()
	{
		Level();
		Vehicle car = IntoTheWall();
		// Exploded right after the three-second drive.
		Assert.True(car.isExploded);

		Host.RunSeconds(1f);
		// A second later acceleration is zero and no wheels remain.
		Assert.Equal(0f, car.Acceleration);
		Assert.Empty(car.GetWheels());
		var sign = Play.The<DestroyOnJointBreak>();
		// Neither the sign's renderer nor its collider stays enabled.
		Assert.False(sign.renderer.enabled || sign.collider.enabled);
		Assert.NotNull(GameObject.Find("Puff(Clone)"));

		// Build removes the puff effect, and the next drive shows the sign again.
		Play.Click(hud + "Building/Build");
		Assert.Null(GameObject.Find("Puff(Clone)"));
		Play.Click(hud + "Drive");
		Assert.True(Play.The<DestroyOnJointBreak>().renderer.enabled);
	}

	[Fact]
	public void TheDumpTrucksHardImpactLightsItsFuseThenItBlowsUpUncoupledFromItsTrailer()
	{
		Level("Level05");
		// IntoTheWall builds with the material picked here, steel.
		Play.Click(hud + "BuildControls/Shown/Steel/Shown");
		Vehicle truck = IntoTheWall();
		Host.RunSeconds(1f);
		// The truck carries a fuse and an explosion exists, no hinge joint is left in its rig, and
		// every renderer under the root shares the exploded material.
		Assert.NotNull(truck.transform.Find("Fuse(Clone)"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.Null(truck.transform.root.GetComponentInChildren<HingeJoint>());
		Assert.Equal(0f, truck.Acceleration);
		Material exploded = truck.GetComponent<ExplodeJuggernaut>().exploded;
		Assert.All(truck.transform.root.GetComponentsInChildren<Renderer>(), renderer => Assert.Same(exploded, renderer.sharedMaterial));
	}

	/// <summary>Waits until Level06's smasher starts to come down (-1) or go up (1).</summary>
	internal static void WhenTheSmasherTurns(float direction)
	{
		// Waits first for the joint's target y to have the opposite sign, then for it to take
		// direction's sign, so it returns just as the smasher turns; with -1 it waits for y above
		// 0, then below 0.
		var joint = Play.At("GameRoot/Smasher").GetComponent<ConfigurableJoint>();
		RunUntil(() => joint.targetPosition.y * direction < 0f);
		RunUntil(() => joint.targetPosition.y * direction > 0f);
	}

	[Fact]
	public void ASmasherComingDownAsTheVehicleArrivesExplodesItAndGoingUpLetsItPassToTheFinish()
	{
		Level("Level06");
		// Driving off as the smasher starts down brings the vehicle under it, which explodes it.
		WhenTheSmasherTurns(-1f);
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(1.5f);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.True(Car().isExploded);

		// Driving off as it starts up lets the vehicle pass beyond smasherAt, and a second later
		// the level is passed.
		WhenTheSmasherTurns(1f);
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.False(Car().isExploded);
		Assert.True(At(Car()).x > Scenes.smasherAt.x, "stopped at " + At(Car()));
		Host.RunSeconds(1f);
		Assert.True(Play.The<Levels>().selectedLevel.isPassed);
	}

	[Fact]
	public void Level06sRoadLiftsTheVehicleForAMomentWhileARotationKeyTurnsIt()
	{
		Level("Level06");
		WhenTheSmasherTurns(1f);
		Play.Click(hud + "Drive");
		// RightArrow stays held through ToTheFinish; the tilt must end between 2 and 90 degrees
		// and the level still pass.
		Input.SetKey(KeyCode.RightArrow, true);
		ToTheFinish();
		Input.SetKey(KeyCode.RightArrow, false);
		float turned = Car().transform.eulerAngles.z;
		Assert.True(turned > 2f && turned < 90f, "turned " + turned);
		Assert.True(Play.The<Levels>().selectedLevel.isPassed);
	}

	[Fact]
	public void TheDumpTruckFallingIntoTheWaterSinksSlowlyInIt()
	{
		Level("Level04");
		Play.Click(hud + "Drive");
		Rigidbody truck = Car().GetComponent<Rigidbody>();
		// Waits until the truck is below the water surface, converted from plane to world
		// coordinates.
		RunUntil(() => truck.position.y < BridgeController.CoordWorld(Scenes.water).y);
		float falling = -truck.velocity.y;
		Host.RunSeconds(0.5f);
		// Within half a second the sinking speed must drop below a quarter of the entry speed,
		// e.g. under 2 after entering at 8.
		Assert.True(-truck.velocity.y < falling / 4f, "sinks at " + truck.velocity);
	}

	[Fact]
	public void TheThrottleStartsTheEngineWhoseSoundFollowsTheSmoothedThrottleUntilTheVehicleIsRemoved()
	{
		Level();
		Play.Click(hud + "Drive");
		Assert.False(AudioController.IsPlaying("EngineRunning"));
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Assert.True(AudioController.IsPlaying("EngineRunning"));
		var sounds = Car().GetComponent<VehicleSounds>();
		// vehicleRunningSound is a private instance field, read by reflection to check its volume.
		var engine = (AudioObject)typeof(VehicleSounds).GetField("vehicleRunningSound", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sounds);

		// Let go, the throttle is soon down to nothing, while the engine quietens more slowly.
		Input.SetKey(KeyCode.UpArrow, false);
		Host.RunSeconds(1.5f);
		Assert.Equal(0f, Play.The<ThrottleBrakeInput>().throttleBrakeValue);
		// The volume must stay more than 0.005 above runningSoundMinVolume once the throttle is
		// zero.
		Assert.True(engine.volume > sounds.runningSoundMinVolume + 0.005f, "volume " + engine.volume);

		Play.Click(hud + "Building/Build");
		// Going back to build stops the engine sound.
		Assert.False(AudioController.IsPlaying("EngineRunning"));
	}

	[Fact]
	public void AFallIntoTheWaterSplashesAtItsSurfaceWithASoundThatEndsSoTheNextFallIsHeardToo()
	{
		Level();
		Play.Click(hud + "Drive");
		RunUntil(() => AudioController.IsPlaying("WaterSplash"));
		// The splash effect sits exactly at the water's world height.
		Assert.Equal(BridgeController.CoordWorld(Scenes.water).y, GameObject.Find("Splash(Clone)").transform.position.y);

		// After 1.1 s the splash sound has ended, so the next drive's splash plays again.
		Host.RunSeconds(1.1f);
		Assert.False(AudioController.IsPlaying("WaterSplash"));
		Play.Click(hud + "Drive");
		RunUntil(() => AudioController.IsPlaying("WaterSplash"));
		Assert.True(AudioController.IsPlaying("WaterSplash"));
	}

	[Fact]
	public void AnExplosionShowsTheWreckAndBreaksTheBridgeNearTheVehicleButNotFarFromIt()
	{
		Level();
		// A beam from half a unit left of and 1.5 below the far anchor down to anchors[3], out of
		// reach of the first run's explosion.
		Vector2 joint = Scenes.anchors[1] + new Vector2(-0.5f, -1.5f);
		Play.Drag(Scenes.anchors[1], joint);
		Play.Drag(joint, Scenes.anchors[3]);
		Play.Click(hud + "Drive");
		GameObject wreck = Car().transform.Find("Wreck/Shown").gameObject;
		Assert.False(wreck.activeSelf);
		// Eight seconds for the fall and explosion, one more for the wreck to show, and the far
		// joint still exists.
		Host.RunSeconds(8f);
		Assert.True(Car().isExploded);
		Host.RunSeconds(1f);
		Assert.True(wreck.activeSelf);
		Assert.NotNull(Play.The<BridgeController>().GetJointAt(joint));

		Play.Click("LevelGUI/LevelFinishWindow/Content/Retry");
		// After Retry, IntoTheWall's explosion at the far bank's wall, next to that joint, breaks
		// it.
		IntoTheWall();
		Host.RunSeconds(1f);
		Assert.Null(Play.The<BridgeController>().GetJointAt(joint));
	}

	[Fact]
	public void TheDriveAndReplayCamerasFollowTheVehicleOverTheBridgeWithTheSkyBehind()
	{
		Road();
		Play.Click(hud + "Drive");
		var camera = Play.The<ViewCamera>();
		Input.SetKey(KeyCode.UpArrow, true);
		// Twice, half a second apart, the camera target stays ahead of the vehicle by no more than
		// lookAhead.
		for (int step = 0; step < 2; step++)
		{
			Host.RunSeconds(0.5f);
			float gap = camera.GetTargetOnPlaneInPlaneSpace().x - At(Car()).x;
			Assert.InRange(gap, 0f, Play.The<DriveCameraMover>().lookAhead);
		}
		var sky = Play.The<AttachSkyToMainCam>();
		// The sky must sit at its offset in the camera's local space, within 0.01.
		Assert.True(Vector3.Distance(camera.transform.TransformPoint(sky.offset), sky.transform.position) < 0.01f, "sky at " + sky.transform.position);
		Input.SetKey(KeyCode.UpArrow, false);
		Play.Click(hud + "Building/Build");

		// Replay drives a copy whose VisualCenter the camera tracks, to one decimal place.
		Play.Click(hud + "Replay");
		Transform copy = Object.FindObjectOfType<VisualCenter>().transform;
		for (int step = 0; step < 2; step++)
		{
			Host.RunSeconds(0.5f);
			Assert.Equal(BridgeController.CoordPlane(copy.position).x, camera.GetTargetOnPlaneInPlaneSpace().x, 1);
		}
	}

	static int BrokenLinks()
	{
		return Object.FindObjectsOfType<BridgeLink>().Count(link => link.IsBroken());
	}

	[Fact]
	public void AWeakWoodenRoadThatHoldsEmptyBreaksUnderTheDumpTruckAndHoldsThePickupTruck()
	{
		Road("Level04");
		// The road is simulated empty for a second without breaking a link.
		Play.Click(hud + "Simulate");
		Host.RunSeconds(1f);
		Assert.Equal(0, BrokenLinks());
		Play.Click(hud + "EndSimulation");
		Play.Click(hud + "Drive");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.RunSeconds(2f);
		Input.SetKey(KeyCode.UpArrow, false);
		// Level04's vehicle is the dump truck, whose weight breaks links.
		Assert.Equal("DumpTruckArticulated", Car().transform.root.name.Replace("(Clone)", ""));
		Assert.NotEqual(0, BrokenLinks());

		// Throttle opens Level01 afresh with a wooden road, where the pickup truck breaks nothing;
		// it leaves the key held, so it is released here.
		Throttle();
		Host.RunSeconds(1f);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.Equal(0, BrokenLinks());
	}

	[Fact]
	public void TheGreenStarsThatALevelRequiresLieOnTheRoadSoAPlainRoadCollectsThemAndPassesTheLevelAndUnlocksTheNext()
	{
		// A steel road on Level05 alone collects both green stars.
		Road("Level05", BridgeLinkType.Steel);
		Play.Click(hud + "Drive");
		ToTheFinish();
		Assert.Equal(2, Play.The<StuntScorer>().totalGreenStars);
		Assert.True(Play.Shows("LevelGUI/LevelFinishWindow/Content/GreenStars"));
		Assert.True(Play.The<Levels>().selectedLevel.isPassed);
		Assert.True(Play.The<Levels>().selectedLevel.next.isUnlocked);
	}
}
