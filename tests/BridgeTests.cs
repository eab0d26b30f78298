/*
 * Drives whole levels through the game in xunit facts and checks what the player would see. Each
 * fact starts the game with Play, usually reaching a level in build mode through Level. It then
 * acts through clicks, drags, finger gestures, keys and the scroll axis, and lets Host run frames
 * or seconds. Finally it checks the built links, UI paths, camera, frame rate or saved data. Links
 * is the shared view of what counts as built, and Saved turns it into comparable strings. left and
 * the controls prefix give the anchor and UI paths most facts start from.
 */
using System.Linq;
using OldFingerGestures;
using TordeRel;
using UnityEngine;
using Xunit;

public class BridgeTests
{
	/// <summary>
	/// Path prefix of the build panel; facts append a material name, Undo, Clear, Spent or Budget
	/// to reach one control.
	/// </summary>
	const string controls = "LevelGUI/Hud/Content/BuildControls/Shown/";
	/// <summary>The loaded level's left road anchor.</summary>
	static Vector2 left
	{
		// Read anew on each use, so it gives the first anchor of whichever level was started last.
		get { return Scenes.anchors[0]; }
	}

	/// <summary>
	/// Starts a level (the first unless given) in build mode, on the given platform, in a release build unless a development
	/// build is asked for; the levels before it were passed in an earlier run.
	/// </summary>
	static BridgeController Level(int index = 0, RuntimePlatform? platform = null, bool developmentBuild = false)
	{
		Play.Start(platform, developmentBuild: developmentBuild);
		Levels levels = Play.The<Levels>();
		// Marks every level before index as passed: for index 2, levels 0 and 1 are flagged before
		// level 2 starts.
		for (int i = 0; i < index; i++)
		{
			levels.levels[i].isPassed = true;
		}
		Play.StartLevel(levels.levels[index].configuration.id);
		// Stops early if the level did not open in build mode, since callers go on to use the
		// build controls.
		Assert.Equal(LevelState.Build, Play.The<LevelStateMachine>().state);
		return Play.The<BridgeController>();
	}



	static BridgeLink[] Links()
	{
		// Keeps only links that count as built: valid, not the building UI's element and not
		// broken. Facts count and inspect this set rather than every BridgeLink object.
		return Object.FindObjectsOfType<BridgeLink>().Where(l => l.IsValid() && !l.IsBuildingUIElement && !l.IsBroken()).ToArray();
	}

	static string[] Saved()
	{
		// One string per link: its type, both end points as 2D vectors and the track flag. The
		// strings are sorted so two snapshots compare equal whatever order the search returns.
		return Links().Select(l => l.GetSaveData()).Select(d => d.linkType + " " + (Vector2)d.posFrom + (Vector2)d.posTo + d.isTrack).OrderBy(d => d).ToArray();
	}

	[Fact]
	public void DraggingFromAJointBuildsALinkOfTheSelectedMaterialWithinTheBudget()
	{
		BridgeController bridge = Level(2);
		Play.Click(controls + "Steel/Shown");
		Assert.True(Play.Shows(controls + "Steel/Shown/Selected"));
		Assert.False(Play.Shows(controls + "Wood/Shown/Selected"));

		// The first drag leaves a joint at (0.5, 0.5) from the anchor; the second, 3 units along,
		// must add nothing, as the Single check below requires.
		Play.Drag(left, left + new Vector2(0.5f, 0.5f));
		Play.Drag(left, left + new Vector2(3f, 0f));

		BridgeLink link = Links().Single();
		Assert.Equal(BridgeLinkType.Steel, link.LinkType);
		Assert.NotNull(bridge.GetJointAt(left + new Vector2(0.5f, 0.5f)));
		// Spent must match the value the controller computes with a fresh BridgeLinkCounter and
		// must not be 0; Budget keeps its "/ " prefix.
		Assert.Equal(bridge.GetBridgeValue(new BridgeLinkCounter()).ToString(), Play.TextAt(controls + "Spent"));
		Assert.NotEqual("0", Play.TextAt(controls + "Spent"));
		Assert.Equal("/ 10000", Play.TextAt(controls + "Budget"));
	}

	[Fact]
	public void TheBuildControlsOfferOnlyTheMaterialsOfTheLevelTheOthersTakingNoPlace()
	{
		Level();

		Assert.True(Play.Shows(controls + "Wood"));
		Assert.False(Play.Shows(controls + "Steel"));
		Assert.False(Play.Shows(controls + "Cable"));
		// Hidden materials are also taken out of the layout: Wood's LayoutElement takes part,
		// Cable's is ignored.
		Assert.False(Play.At(controls + "Wood").GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout);
		Assert.True(Play.At(controls + "Cable").GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout);
	}

	[Fact]
	public void UpToTheLinkCapLinksAreBuiltThenTheLimitMessageShowsUntilOk()
	{
		BridgeController bridge = Level();
		// A cap of 2, so the third drag is the one refused.
		bridge.MaximumAllowedLinks = 2;

		Play.Drag(left, left + new Vector2(0.5f, 0f));
		Play.Drag(left, left + new Vector2(0f, 0.5f));
		// No limit message while under the cap.
		Assert.Null(GameObject.Find("LevelGUI/BuildLimitMessage/Content"));
		Play.Drag(left, left + new Vector2(0.5f, 0.5f));

		Assert.Equal(2, Links().Length);
		Play.Click("LevelGUI/BuildLimitMessage/Content/Ok");
		// After Ok, the Windows layer must hold the empty value and the message must be gone.
		Assert.True(Play.The<LayerManager>().IsSet("Windows", ""));
		Assert.Null(GameObject.Find("LevelGUI/BuildLimitMessage/Content"));
	}

	[Fact]
	public void AFlatLinkFromTheRoadBecomesATrackASteepOneAndACableDoNot()
	{
		BridgeController bridge = Level(2);
		Play.Drag(left, left + new Vector2(0.5f, 0f));
		Play.Drag(left, left + new Vector2(0f, 0.5f));
		Play.Click(controls + "Cable/Shown");
		Play.Drag(Scenes.anchors[1], Scenes.anchors[1] - new Vector2(0.5f, 0f));

		// The wood link ending at y 0, level with the road anchor, is a track; the one rising 0.5
		// and the cable are not.
		Assert.True(Links().Single(l => l.LinkType == BridgeLinkType.Wood && l.GetJointPosition(1).y == 0f).IsTrack);
		Assert.False(Links().Single(l => l.GetJointPosition(1).y > 0f).IsTrack);
		Assert.False(Links().Single(l => l.LinkType == BridgeLinkType.Cable).IsTrack);
	}

	[Fact]
	public void AMovedRoadLinkStaysRoadOnlyWhereANewLinkWouldBeOne()
	{
		Level();
		Play.Drag(left, left + new Vector2(0.5f, 0f));

		// The first move stays on the anchor's height and must stay a track; the second rises 1
		// and must not. The check compares IsTrack with moved.y == left.y.
		foreach (Vector2 moved in new[] { left + new Vector2(1f, 0f), left + new Vector2(1f, 1f) })
		{
			// Reread each pass because the previous pass moved the joint.
			Vector2 from = Links().Single().GetJoint(1).GetOriginalPos();
			FingerGestures.LongPress(Play.ScreenAt(from));
			FingerGestures.DragTo(Play.ScreenAt(moved));
			FingerGestures.Release(Play.ScreenAt(moved));
			Host.RunFrames(2);
			Assert.Equal(moved, Links().Single().GetJoint(1).GetOriginalPos());
			Assert.Equal(moved.y == left.y, Links().Single().IsTrack);
		}
	}

	[Fact]
	public void TappingDeletesUndoRestoresAndClearRemovesAll()
	{
		BridgeController bridge = Level();
		Vector2 end = left + new Vector2(0f, 0.5f);
		Play.Drag(left, end);
		Play.Drag(end, end + new Vector2(0.5f, 0f));

		// The tap lands 0.25 along the second link, half of its 0.5 length, and deletes it,
		// leaving the first.
		FingerGestures.Tap(Play.ScreenAt(end + new Vector2(0.25f, 0f)));
		Assert.Single(Links());
		Play.Click(controls + "Undo");
		Assert.Equal(2, Links().Length);

		// Clearing is armed by a first press and done by a second; the pointer on another control disarms it.
		Play.Click(controls + "Clear/Shown");
		Play.Click(controls + "Wood/Shown");
		Assert.False(Play.Shows(controls + "Clear/Shown/Confirm"));
		Play.Click(controls + "Clear/Shown");
		Assert.Equal(2, Links().Length);
		Play.Click(controls + "Clear/Shown/Confirm/Shown");
		Assert.Empty(Links());
		Assert.False(Play.Shows(controls + "Clear/Shown/Confirm"));
		// With no links Spent reads 0. Undo then brings both links back, so a clear is a single
		// undo step.
		Assert.Equal("0", Play.TextAt(controls + "Spent"));
		Play.Click(controls + "Undo");
		Assert.Equal(2, Links().Length);
	}

	[Fact]
	public void ALongPressedJointIsDraggedElsewhereUndoPutsItBackAndAnInvalidPlaceIsRefused()
	{
		BridgeController bridge = Level();
		Vector2 joint = left + new Vector2(0.5f, 0f);
		Vector2 moved = left + new Vector2(0.5f, 0.5f);
		Play.Drag(left, joint);

		FingerGestures.LongPress(Play.ScreenAt(joint));
		FingerGestures.DragTo(Play.ScreenAt(moved));
		FingerGestures.Release(Play.ScreenAt(moved));
		Host.RunFrames(2);

		// Nothing is left at the old spot, and the link's far joint now sits at the new one.
		Assert.Null(bridge.GetJointAt(joint));
		Assert.Equal(moved, Links().Single().GetJoint(1).GetOriginalPos());
		Play.Click(controls + "Undo");
		Assert.Equal(joint, Links().Single().GetJoint(1).GetOriginalPos());

		// The joint is dragged 2.5 units out, where the link shows as invalid while held.
		// Releasing there refuses the move: the joint goes back and the flag clears.
		FingerGestures.LongPress(Play.ScreenAt(joint));
		FingerGestures.DragTo(Play.ScreenAt(left + new Vector2(2.5f, 0f)));
		Assert.True(Links().Single().isInvalid);
		FingerGestures.Release(Play.ScreenAt(left + new Vector2(2.5f, 0f)));
		Assert.False(Links().Single().isInvalid);
		Assert.Equal(joint, Links().Single().GetJoint(1).GetOriginalPos());
	}

	[Fact]
	public void NoJointOrLinkIsBuiltOrMovedIntoOrAcrossTheNoBuildAreaWhichOnlyBuildingShowsWithTheGhostLine()
	{
		BridgeController bridge = Level();
		// joint is 1 right of and 1 below the third anchor; below is 1 further down.
		Vector2 joint = Scenes.anchors[2] + new Vector2(1f, -1f), below = joint + new Vector2(0f, -1f);
		// Beyond the area's right side: a link from the joint to here runs through the area.
		Vector2 across = Scenes.noBuildArea + new Vector2(0.75f, -0.25f);
		Play.Drag(Scenes.anchors[2], joint);
		// Of these drags only the one to below may build: the others end in the area or cross it.
		Play.Drag(joint, Scenes.noBuildArea);
		Play.Drag(joint, across);
		Play.Drag(joint, below);
		// Two moves are tried: joint into the area, and below to a spot across it; both must be
		// refused.
		foreach (Vector2[] move in new[] { new[] { joint, Scenes.noBuildArea }, new[] { below, across } })
		{
			FingerGestures.LongPress(Play.ScreenAt(move[0]));
			FingerGestures.DragTo(Play.ScreenAt(move[1]));
			FingerGestures.Release(Play.ScreenAt(move[1]));
			Host.RunFrames(2);
		}

		// Ordered by descending y, the far joints must still be exactly joint and below.
		Assert.Equal(new[] { joint, below }, Links().Select(l => l.GetJoint(1).GetOriginalPos()).OrderByDescending(p => p.y));
		Assert.Null(bridge.GetJointAt(Scenes.noBuildArea));
		Assert.Null(bridge.GetJointAt(across));
		Renderer ghost = Play.At("GameRoot/GhostLine").GetComponent<Renderer>();
		// Area and ghost line show in build mode, hide while driving and come back after Build.
		Assert.True(Play.Shows("GameRoot/NoBuildArea") && ghost.enabled);
		Play.Click("LevelGUI/Hud/Content/Drive");
		Assert.False(Play.Shows("GameRoot/NoBuildArea") || ghost.enabled);
		Play.Click("LevelGUI/Hud/Content/Building/Build");
		Assert.True(Play.Shows("GameRoot/NoBuildArea") && ghost.enabled);
	}

	[Fact]
	public void TappingTheArchedRoadPieceOfTheTutorialsBridgePutsItsArchOnTheTappedHalfAndUndoRestoresIt()
	{
		// Level02 starts its tutorial from an arched road piece; its half at the anchor is tapped.
		Play.Start();
		Play.Reached("Level02");
		Play.StartLevel("Level02");
		Play.Click("LevelGUI/TutorialOkWindow/Content/Ok");
		// The tutorial's piece starts as BridgeRight.
		Assert.Equal(BridgeLinkType.BridgeRight, Links().Single().LinkType);

		// A tap 0.1 from the anchor flips it to BridgeLeft; a second tap at 0.15 on the same half
		// leaves it so.
		FingerGestures.Tap(Play.ScreenAt(left + new Vector2(0.1f, 0f)));
		Assert.Equal(BridgeLinkType.BridgeLeft, Links().Single().LinkType);
		FingerGestures.Tap(Play.ScreenAt(left + new Vector2(0.15f, 0f)));
		Assert.Equal(BridgeLinkType.BridgeLeft, Links().Single().LinkType);
		Assert.True(Links().Single().IsTrack);

		// Each tap counts as an undo step, even the one that changed nothing: the first undo keeps
		// BridgeLeft, only the second gives BridgeRight.
		Play.Click(controls + "Undo");
		Assert.Equal(BridgeLinkType.BridgeLeft, Links().Single().LinkType);
		Play.Click(controls + "Undo");
		Assert.Equal(BridgeLinkType.BridgeRight, Links().Single().LinkType);
		Assert.True(Links().Single().IsTrack);
	}

	[Fact]
	public void PinnedAFlatSpanHoldsUnpinnedItBreaksUnderItsOwnWeightAndBuildRestoresIt()
	{
		BridgeController bridge = Level(developmentBuild: true);
		// Eight wood pieces of 0.5 each along y 0, from x -2 to 2.
		for (float x = -2f; x < 2f; x += 0.5f)
		{
			bridge.AddLink(BridgeLinkType.Wood, new Vector2(x, 0f), new Vector2(x + 0.5f, 0f), BuildTrackMode.TrackOrBridge);
		}
		int links = Links().Length;
		Input.SetKey(KeyCode.F1, true);
		Host.RunFrames(1);
		Input.SetKey(KeyCode.F1, false);
		GUI.Click("Pin Joints");
		Host.RunFrames(1);
		Play.Click("LevelGUI/Hud/Content/Simulate");
		Host.RunSeconds(1.5f);
		Assert.DoesNotContain(Object.FindObjectsOfType<BridgeLink>(), l => l.IsBroken());
		// Pinned, no link breaks after 1.5 s and the first shows the colour (0, 1, 0, 0.5).
		Assert.Equal(new Color(0f, 1f, 0f, 0.5f), Links().First().GetComponent<BridgeLinkColor>().color);
		Play.Click("LevelGUI/Hud/Content/EndSimulation");
		GUI.Click("Pin Joints");
		Host.RunFrames(1);

		// The second run is unpinned. Within five frames the first link's colour has some red, and
		// by 1.5 s some link has broken.
		Play.Tap("LevelGUI/Hud/Content/Simulate");
		Host.RunFrames(5);
		Assert.True(Links().First().GetComponent<BridgeLinkColor>().color.r > 0f);
		Host.RunSeconds(1.5f);
		Assert.Contains(Object.FindObjectsOfType<BridgeLink>(), l => l.IsBroken());
		Play.Click("LevelGUI/Hud/Content/EndSimulation");
		// Ending the run restores the same count of built links, and no broken link stays active.
		Assert.Equal(links, Links().Length);
		Assert.DoesNotContain(Object.FindObjectsOfType<BridgeLink>(), l => l.IsBroken() && l.isActiveAndEnabled);
	}

	[Fact]
	public void TwoFingersPanTheBuildCameraAndTheWheelZoomsIt()
	{
		Level();
		ViewCamera view = Play.The<ViewCamera>();
		Vector2 target = view.GetTargetOnPlaneInPlaneSpace();
		float zoom = view.planeSpaceZoom;

		Vector2 grabbed = Play.ScreenAt(target);
		FingerGestures.TwoFingerDrag(grabbed, new Vector2(-100f, -50f));
		Host.RunFrames(2);
		// The scene moves with the fingers.
		Assert.True(Vector2.Distance(grabbed + new Vector2(-100f, -50f), Play.ScreenAt(target)) < 1f, grabbed + " to " + Play.ScreenAt(target));
		// A slow drag, a pixel a frame, moves the scene as far.
		grabbed = Play.ScreenAt(target);
		for (int i = 0; i < 10; i++)
		{
			// Each frame drags one pixel left, starting one pixel further left than the last: ten
			// pixels in all.
			FingerGestures.TwoFingerDrag(grabbed + new Vector2(-i, 0f), new Vector2(-1f, 0f));
			Host.RunFrames(1);
		}
		Assert.True(Vector2.Distance(grabbed + new Vector2(-10f, 0f), Play.ScreenAt(target)) < 1f, grabbed + " to " + Play.ScreenAt(target));
		// One frame of scroll -1, then back to 0; afterwards the target must have moved and
		// planeSpaceZoom grown.
		Input.SetAxis("Mouse ScrollWheel", -1f);
		Host.RunFrames(1);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Host.RunFrames(2);

		Assert.NotEqual(target, view.GetTargetOnPlaneInPlaneSpace());
		Assert.True(view.planeSpaceZoom > zoom, view.planeSpaceZoom + " " + zoom + " " + target + view.GetTargetOnPlaneInPlaneSpace());
	}

	[Fact]
	public void OnATouchScreenTwoFingersPinchTheBuildCameraOutAndIn()
	{
		Level(0, RuntimePlatform.Android);
		ViewCamera view = Play.The<ViewCamera>();
		float zoom = view.planeSpaceZoom;

		// On the Android platform, a pinch of -100 around these two points must raise
		// planeSpaceZoom and one of 50 must lower it.
		FingerGestures.Pinch(new Vector2(540f, 360f), new Vector2(740f, 360f), -100f);
		Host.RunFrames(2);
		Assert.True(view.planeSpaceZoom > zoom, view.planeSpaceZoom + " " + zoom);
		zoom = view.planeSpaceZoom;
		FingerGestures.Pinch(new Vector2(540f, 360f), new Vector2(740f, 360f), 50f);
		Host.RunFrames(2);
		Assert.True(view.planeSpaceZoom < zoom, view.planeSpaceZoom + " " + zoom);
	}

	[Fact]
	public void AfterATwoFingerPanTheBuildCameraCoastsUntilAFingerTouches()
	{
		Level();
		ViewCamera view = Play.The<ViewCamera>();
		Vector2 center = new Vector2(640f, 360f);

		// One finger stays down while five frames of two-finger drag move 40 px left each.
		FingerGestures.Press(center);
		for (int i = 0; i < 5; i++)
		{
			FingerGestures.TwoFingerDrag(center, new Vector2(-40f, 0f));
			Host.RunFrames(1);
		}
		FingerGestures.Release(center);
		Host.RunFrames(1);
		// The anchor's screen spot one frame after release; five frames later it must be further
		// left.
		Vector2 released = Play.ScreenAt(left);
		Host.RunFrames(5);
		// The scene keeps moving the fingers' way.
		Assert.True(Play.ScreenAt(left).x < released.x, released + " to " + Play.ScreenAt(left));

		// A new press must end the coasting: the target stays put over the next five frames.
		FingerGestures.Press(center);
		Host.RunFrames(1);
		Vector2 pressed = view.GetTargetOnPlaneInPlaneSpace();
		Host.RunFrames(5);
		Assert.Equal(pressed, view.GetTargetOnPlaneInPlaneSpace());
	}

	[Fact]
	public void TheArrowKeysPanTheBuildCamera()
	{
		Level();
		ViewCamera view = Play.The<ViewCamera>();
		Vector2 target = view.GetTargetOnPlaneInPlaneSpace();
		Vector2 centre = Play.ScreenAt(target);

		Input.SetKey(KeyCode.RightArrow, true);
		Host.RunFrames(10);
		Input.SetKey(KeyCode.RightArrow, false);

		// The view pans right: the scene moves left.
		Assert.True(Play.ScreenAt(target).x < centre.x, centre + " to " + Play.ScreenAt(target));
	}

	[Fact]
	public void TheAuthoringToolsMakeWhatTheEditorAsksFor()
	{
		// AuthoringExample.Run writes its report into the writer; each Contains checks one phrase
		// of it.
		var output = new System.IO.StringWriter();
		AuthoringExample.Run(output);
		string made = output.ToString();

		Assert.Contains("Platform_0 with points Ground_0, Ground_1, Ground_2 and Bézier handles of point 0, 1", made);
		// The end caps have no vertex at the platform's origin, so the mesh starts at its first point.
		Assert.Contains("mesh of 192 vertices, 180 triangles, 6 sub-meshes, bounds (5.0, -5.0, -2.0) to (15.0, 4.9, 0.0)", made);
		Assert.Contains("renderer materials Ground, Ground, Ground, Ground, Ground, Ground", made);
		Assert.Contains("a vertex moved by its handle, bounds (5.0, -5.0, -2.0) to (15.0, 10.0, 0.0)", made);
		Assert.Contains("points hidden, 3 kept in the component, 0 in the scene", made);
		Assert.Contains("points shown, 3 in the scene", made);
		Assert.Contains("VolumeVertexPainter: 71 top and 25 side vertices painted, 96 left in the default colours", made);
		Assert.Contains("SceneRenderSettings: fog True, ambient light RGBA(0.500, 0.400, 0.300, 1.000)", made);
		Assert.Contains("EvolvePrefab: internals hidden True, then False", made);
		Assert.Contains("ExposedPropertyGroup: a new group expanded True, folded for its id True, unfolded again True", made);
		Assert.Contains("GUIHelpers: touch at (100.0, 670.0) in the GUI, moved (5.0, 0.0) this frame", made);

		// On a turned and scaled platform, vertex editing keeps the mesh until a handle moves.
		var platform = new GameObject("Turned", typeof(MeshFilter), typeof(PlatformBuilder));
		// Turned 30 degrees about z and stretched 2 along x, so local and world bounds differ.
		platform.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		platform.transform.localScale = new Vector3(2f, 1f, 1f);
		Host.RunFrame();
		var builder = platform.GetComponent<PlatformBuilder>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject point = builder.AddPoint();
			// Points at local x 5, 10 and 15, with y 1, 0, 1 from i % 2.
			point.transform.localPosition = new Vector3(5f * i, i % 2, 0f);
		}
		builder.BuildMesh();
		Mesh mesh = platform.GetComponent<MeshFilter>().sharedMesh;
		Bounds built = mesh.bounds;
		// Updating the modifier once before and twice after vector point editing is on must leave
		// the bounds within 0.01 of the built mesh's.
		builder.UpdateMeshModifier();
		builder.modifyVectorPoints = true;
		builder.UpdateMeshModifier();
		builder.UpdateMeshModifier();
		Assert.True(Vector3.Distance(built.min, mesh.bounds.min) < 0.01f && Vector3.Distance(built.max, mesh.bounds.max) < 0.01f,
			built + " to " + mesh.bounds);
	}

	[Fact]
	public void TheLevelsWaterFollowsTheGraphicsQualityWithoutWaves()
	{
		Play.Start();
		// The device's graphics setting.
		QualitySettings.SetQualityLevel((int)BridgeController.GraphicsQuality.Good);
		Play.StartSelectedLevel();
		// The level was started under Good, so lowering the setting afterwards must not touch the
		// water: Medium quality, edge blend on and no GerstnerDisplace.
		QualitySettings.SetQualityLevel(0);

		GameObject water = Play.At("GameRoot/Water");
		Assert.Equal(WaterQuality.Medium, water.GetComponent<WaterBase>().waterQuality);
		Assert.True(water.GetComponent<WaterBase>().edgeBlend);
		Assert.Null(water.GetComponent<GerstnerDisplace>());
	}

	[Fact]
	public void TheLevelsGhostLineRunsFromBankToBankWithAScrollingTexture()
	{
		Level();
		var line = Play.At("GameRoot/GhostLine").GetComponent<LineRenderer>();
		Vector3 start = BridgeController.CoordWorld(left), end = BridgeController.CoordWorld(Scenes.anchors[1]);
		// The line's bounds must be exactly the box spanned by the world points of the first two
		// anchors.
		Assert.Equal(Vector3.Min(start, end), line.bounds.min);
		Assert.Equal(Vector3.Max(start, end), line.bounds.max);

		// A quarter second later the texture offset must differ.
		Vector2 offset = line.material.mainTextureOffset;
		Host.RunSeconds(0.25f);
		Assert.NotEqual(offset, line.material.mainTextureOffset);
	}

	[Fact]
	public void TheFrameRateDropsWhileTheViewIsIdleAndComesBackWhenTheCameraMovesOrAVehicleDrivesOrTheMenuOpens()
	{
		const string hud = "LevelGUI/Hud/Content/";
		Level();
		// 60 right after the level starts, 16 after four idle seconds.
		Assert.Equal(60, Application.targetFrameRate);
		Host.RunSeconds(4f);
		Assert.Equal(16, Application.targetFrameRate);

		// A two-finger pan brings 60 back within two frames.
		FingerGestures.TwoFingerDrag(new Vector2(640f, 360f), new Vector2(-100f, -50f));
		Host.RunFrames(2);
		Assert.Equal(60, Application.targetFrameRate);

		// Driven with no key held, the vehicle keeps the default rate.
		Play.Click(hud + "Drive");
		Host.RunSeconds(4f);
		Assert.Equal(60, Application.targetFrameRate);

		// Back in build mode and idle, the rate drops to 16 again.
		Play.Click(hud + "Building/Build");
		Host.RunSeconds(4f);
		Assert.Equal(16, Application.targetFrameRate);
		// Leaving for the main menu restores 60.
		Play.Click(hud + "Exit");
		Host.RunFrames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void ABridgeLeftInALevelComesBackWithTheSameJointsAndLinks()
	{
		BridgeController bridge = Level(2);
		Vector2 end = left + new Vector2(0.5f, 0f);
		Play.Drag(left, end);
		Play.Click(controls + "Cable/Shown");
		Play.Drag(end, Scenes.anchors[2]);
		// Snapshot before leaving; starting the level again from the level selection must give
		// equal strings.
		string[] built = Saved();

		Play.Click("LevelGUI/Hud/Content/Exit");
		Play.Click("MainMenuGUI/LevelSelection/Content/Details/Unlocked/Shown/Start");

		Assert.Equal(built, Saved());
		// At least one saved link is a track, so the track flag is part of what is compared.
		Assert.Contains("Track", string.Join(",", built));
	}

	[Fact]
	public void UnderItsOwnWeightASteelTrussHoldsWithItsStressShown()
	{
		BridgeController bridge = Level();
		// Each 0.5 step adds a deck piece, two diagonals up to an apex 0.25 over and 0.5 high,
		// and, for x below 1.5, a top chord to the next apex. That is 8 deck pieces, 16 diagonals
		// and 7 chords.
		for (float x = -2f; x < 2f; x += 0.5f)
		{
			bridge.AddLink(BridgeLinkType.Steel, new Vector2(x, 0f), new Vector2(x + 0.5f, 0f), BuildTrackMode.TrackOrBridge);
			bridge.AddLink(BridgeLinkType.Steel, new Vector2(x, 0f), new Vector2(x + 0.25f, 0.5f), BuildTrackMode.BridgeOnly);
			bridge.AddLink(BridgeLinkType.Steel, new Vector2(x + 0.25f, 0.5f), new Vector2(x + 0.5f, 0f), BuildTrackMode.BridgeOnly);
			if (x < 1.5f)
				bridge.AddLink(BridgeLinkType.Steel, new Vector2(x + 0.25f, 0.5f), new Vector2(x + 0.75f, 0.5f), BuildTrackMode.BridgeOnly);
		}
		Play.Click("LevelGUI/Hud/Content/Simulate");
		Host.RunSeconds(3f);

		Assert.DoesNotContain(Object.FindObjectsOfType<BridgeLink>(), l => l.IsBroken());
		// Stress shows as some link's colour with red above 0.1.
		Assert.Contains(Links(), l => l.GetComponent<BridgeLinkColor>().color.r > 0.1f);
	}
}
