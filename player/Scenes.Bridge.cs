using OldFingerGestures;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Plane positions of the loaded level's anchors: the road's ends on both banks, and a support below each. In a level driven
	/// without control the start bank stands higher, so that the vehicle rolls down to the finish.
	/// </summary>
	public static Vector2[] anchors;

	private static Vector2[] Anchors(string scene)
	{
		float start = controlVariants[scene] == ControlVariantSetting.NoControl ? 1f : 0f;
		return new[] { new Vector2(-2f, start), new Vector2(2f, 0f), new Vector2(-2f, start - 1f), new Vector2(2f, -1f) };
	}

	/// <summary>
	/// The level's bridge building: the bridge and its input services on the root, the construction
	/// plane, the view camera, the banks' anchor joints, the build controls of the HUD (the level's
	/// materials, its budget) and the build-limit window.
	/// </summary>
	public static void Bridge(GameObject root, Transform hud)
	{
		Host.DefineLayer(8, "Link");
		Host.DefineLayer(9, "Link_fast");
		Host.DefineLayer(10, "Link_Track");
		Host.DefineLayer(11, "No_collision");
		foreach (var type in new[] { typeof(BridgeBuilder), typeof(StuntsInput), typeof(Scoring), typeof(DestructionScorer),
			typeof(StuntScorer), typeof(Checkpoints), typeof(Vehicles), typeof(UnlockItemScorer), typeof(FingerGestures),
			typeof(FingerGesturesInputMask), typeof(LongPressGestureRecognizer), typeof(DragGestureRecognizer), typeof(JointSelector),
			typeof(JointMover), typeof(LinkSelector), typeof(BridgeLinkToggler), typeof(FrameRate), typeof(BuildCameraMover),
			typeof(DriveCameraMover), typeof(ReplayCameraMover), typeof(CameraMovement), typeof(JointMovementVisualizer),
			typeof(FingerOffsetCamera), typeof(JointsPinner) })
		{
			root.AddComponent(type);
		}
		root.GetComponent<CameraMovement>().keyboardScrollingSpeed = 10f;
		var controller = root.GetComponent<BridgeController>();
		GameObject jointPrefab = Make.Prefab("Joint", prefab => Joint(prefab), typeof(Rigidbody), typeof(BridgeJoint));
		controller.jointPrefab = jointPrefab;
		controller.linkPrefab = Make.Prefab("Link", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(BridgeLinkColor), typeof(BridgeLink));
		controller.linkPrefab.GetComponent<MeshFilter>().mesh = new Mesh();
		controller.jointMaterial = Blank();
		controller.linkMaterialSet = new BridgeLinkMaterialSet { MaterialColor = Blank(), VertexColor = Blank() };
		controller.trackMaterialSet = new BridgeLinkMaterialSet { MaterialColor = Blank(), VertexColor = Blank() };
		for (int i = 0; i < anchors.Length; i++)
		{
			GameObject anchor = Joint(Make.Object("Anchor " + i, root.transform, typeof(Rigidbody), typeof(BridgeJoint)));
			anchor.transform.position = BridgeController.CoordWorld(anchors[i]);
			var joint = anchor.GetComponent<BridgeJoint>();
			joint.Grounded = true;
			joint.TrackBuildType = i >= 2 ? TrackBuildType.Invalid : anchors[i].x < 0 ? TrackBuildType.Right : TrackBuildType.Left;
		}

		GameObject plane = Make.Object("ConstructionPlane", root.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(ConstructionPlane));
		plane.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 0.01f);
		plane.GetComponent<BoxCollider>().isTrigger = true;
		Make.Set(plane.GetComponent<ConstructionPlane>(), "grid4x4", Blank());
		Make.Set(plane.GetComponent<ConstructionPlane>(), "grid8x8", Blank());

		GameObject view = Make.Object("ViewCamera", root.transform, typeof(Camera), typeof(ViewCamera));
		view.tag = "MainCamera";
		// Turned to look along -z, the camera sees plane +x (world -x) on the right.
		view.transform.position = new Vector3(0f, 0f, 14f);
		view.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Make.Object("LevelTop", root.transform).transform.position = new Vector3(0f, 10f, 0f);
		Make.Object("LevelBottom", root.transform).transform.position = new Vector3(0f, -10f, 0f);
		Make.Object("VehicleStartPosition", root.transform, typeof(VehicleStartPosition)).transform.position = BridgeController.CoordWorld(anchors[0]);

		Transform controls = hud.Find("BuildControls/Shown");
		foreach (BridgeLinkType material in new[] { BridgeLinkType.Wood, BridgeLinkType.Steel, BridgeLinkType.Cable })
		{
			Component available = Shown(controls, material.ToString(), typeof(IsMaterialAvailableVisibility));
			Make.Set(available.gameObject.AddComponent<MaterialBinding>(), "material", material);
			// A material the level lacks takes no place in the controls' layout.
			available.gameObject.AddComponent<UnityEngine.UI.LayoutElement>();
			available.gameObject.AddComponent<IgnoreLayoutWithVisibility>();
			GameObject button = available.transform.GetChild(0).gameObject;
			button.AddComponent<UnityEngine.UI.Button>();
			button.AddComponent<SelectMaterialButton>();
			button.AddComponent<TordeRel.ActionConfirm_Set_OnDragOver>();
			Shown(button.transform, "Selected", typeof(IsMaterialSelectedVisibility));
		}
		Make.Object("Undo", controls, typeof(UnityEngine.UI.Button), typeof(UndoButton), typeof(TordeRel.ActionConfirm_Set_OnDragOver));
		// Clearing takes two presses: the first arms it and shows the confirming button over it, which clears;
		// the pointer on another build control disarms it.
		controls.gameObject.AddComponent<TordeRel.ActionConfirm_Root>();
		GameObject clear = Shown(controls, "Clear", typeof(ClearConstructionButtonVisibility)).transform.GetChild(0).gameObject;
		clear.AddComponent<UnityEngine.UI.Button>();
		Make.Set(clear.AddComponent<TordeRel.ActionConfirm_Set_OnPress>(), "_state", TordeRel.ActionConfirmState.Show);
		GameObject confirm = Shown(clear.transform, "Confirm", typeof(TordeRel.ActionConfirm_Visibility)).transform.GetChild(0).gameObject;
		confirm.AddComponent<UnityEngine.UI.Button>();
		confirm.AddComponent<ClearConstructionButton>();
		confirm.AddComponent<TordeRel.ActionConfirmStateButton>();
		Text(controls, "Spent", typeof(BridgeValueLabel));
		Text(controls, "Budget", typeof(LevelBudgetLabel)).GetComponent<UnityEngine.UI.Text>().raycastTarget = false;
		StateButton(hud, "Simulate", LevelState.Simulate, LevelState.Build);
		StateButton(hud, "EndSimulation", LevelState.Build, LevelState.Simulate);
		Make.Object("BuildLimit", hud, typeof(BuildLimitMessage));
		LayerButton(Screen(hud.parent.parent, "BuildLimitMessage", "Windows"), "Ok", "Windows", "");
		BuildAids(root);
	}

	/// <summary>Plane position of the no-build area's centre, in the gorge below the gap; the area is a unit square.</summary>
	public static readonly Vector2 noBuildArea = new Vector2(0f, -2.5f);

	/// <summary>
	/// What only building shows: the objects tagged to be hidden in simulation (the ghost line), and the no-build area,
	/// a blank box that joints and links may not be placed in.
	/// </summary>
	private static void BuildAids(GameObject root)
	{
		root.AddComponent<EditModeObjectVisibility>();
		Component area = Shown(root.transform, "NoBuildArea", typeof(NoBuildArea));
		area.transform.position = BridgeController.CoordWorld(noBuildArea);
		GameObject box = area.transform.GetChild(0).gameObject;
		box.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 10f);
		box.GetComponent<BoxCollider>().isTrigger = true;
		box.AddComponent<MeshRenderer>().sharedMaterial = Blank();
	}

	/// <summary>A joint: its handle is a child drawn with a blank material.</summary>
	private static GameObject Joint(GameObject joint)
	{
		GameObject handle = Make.Object("Handle", joint.transform, typeof(MeshRenderer), typeof(JointHandleScaler));
		Make.Set(joint.GetComponent<BridgeJoint>(), "handleRenderer", handle.GetComponent<MeshRenderer>());
		return joint;
	}

	/// <summary>Missing art: a blank material.</summary>
	private static Material Blank()
	{
		return new Material(Shader.Find("Standard"));
	}
}
