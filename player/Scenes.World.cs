using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Plane positions of Level06's smasher over the road and of the top of its road's bump, and of Level01's sign at the
	/// far bank's wall.
	/// </summary>
	public static readonly Vector2 smasherAt = new Vector2(0.9f, 0.75f), bump = new Vector2(1f, 0.25f), signAt = new Vector2(2.6f, -8.4f);

	/// <summary>
	/// The level's world beside the road (blank placeholder art). In each level: the sky, drawn from its prefab and following
	/// the view camera, the screen kept awake while it is touched, and the device's input. Then each level's own piece within
	/// a drive's reach: birds circling over the gorge and a sign that a blast nearby breaks off (Level01), a rocking catapult
	/// (Level02), the unlock item's glow (Level03), water in the gorge that slows a heavy vehicle sinking in it (Level04), a
	/// building that shakes as a vehicle comes near (Level05), and a smasher over the road (Level06).
	/// </summary>
	private static void World(GameObject root, string scene)
	{
		root.AddComponent<DeviceInput>();
		root.AddComponent<TordeRel.PreventSleeping>().initialDurationSetInInspector = 120f;
		GameObject sky = Make.Object("Sky", root.transform, typeof(InstantiatePrefab), typeof(AttachSkyToMainCam));
		Make.Set(sky.GetComponent<InstantiatePrefab>(), "prefab", Make.Prefab("SkyDome", null, typeof(MeshFilter), typeof(MeshRenderer)));
		switch (scene)
		{
			case "Level01":
				GameObject swarm = Make.Object("Swarm", root.transform, typeof(SwarmCenter));
				swarm.GetComponent<SwarmCenter>().speed = 30f;
				swarm.transform.position = BridgeController.CoordWorld(new Vector2(0f, 4f));
				Make.Object("Bird", swarm.transform, typeof(MeshFilter), typeof(MeshRenderer)).transform.localPosition = new Vector3(3f, 0f, 0f);
				Sign(root.transform);
				break;
			case "Level02":
				GameObject catapult = Make.Object("Catapult", root.transform, typeof(Rigidbody), typeof(HingeJoint), typeof(CatapultIdle), typeof(MeshFilter), typeof(MeshRenderer));
				catapult.transform.position = BridgeController.CoordWorld(new Vector2(3.5f, 0.5f)) + new Vector3(0f, 0f, 3f);
				break;
			case "Level03":
				GameObject nova = Make.Object("Nova", root.transform.Find("UnlockItem"), typeof(SphereCollider), typeof(Animator), typeof(TriggerNova));
				nova.GetComponent<SphereCollider>().isTrigger = true;
				break;
			case "Level04":
				GameObject sink = Trigger(root.transform, "SlowDown", water - new Vector2(0f, 2.4f), typeof(DumbSlowDownVolume));
				sink.GetComponent<BoxCollider>().size = new Vector3(100f, 8.6f, 10f);
				var slowDown = sink.GetComponent<DumbSlowDownVolume>();
				slowDown.fallOff = new AnimationCurve { keys = new[] { new Keyframe { time = 1f }, new Keyframe { time = 10f, value = 1f } } };
				slowDown.additionalSlowDownFactor = 40f;
				break;
			case "Level05":
				GameObject building = Make.Object("Building", root.transform, typeof(SphereCollider), typeof(Animator), typeof(ExplosionAnimationTrigger), typeof(MeshFilter), typeof(MeshRenderer));
				building.transform.position = BridgeController.CoordWorld(new Vector2(3f, 0.5f));
				building.GetComponent<SphereCollider>().isTrigger = true;
				building.GetComponent<SphereCollider>().radius = 2f;
				building.GetComponent<ExplosionAnimationTrigger>().heavyDamageRadius = 1f;
				building.GetComponent<ExplosionAnimationTrigger>().lightDamageRadius = 2f;
				break;
			case "Level06":
				GameObject smasher = Make.Object("Smasher", root.transform, typeof(BoxCollider), typeof(Rigidbody), typeof(ConfigurableJoint), typeof(Smasher), typeof(MeshFilter), typeof(MeshRenderer));
				smasher.transform.position = BridgeController.CoordWorld(smasherAt);
				smasher.GetComponent<Rigidbody>().mass = 100f;
				smasher.GetComponent<ConfigurableJoint>().yDrive = new JointDrive { positionSpring = 10f };
				smasher.GetComponent<Smasher>().positionOffset = 1f;
				smasher.GetComponent<Smasher>().pauseTime = 3f;
				break;
		}
	}

	/// <summary>
	/// A light sign joined to a heavy post behind the road, at the far bank's wall, whole again on each drive: a blast
	/// nearby breaks its joint, and it is gone in a puff that goes when the drive ends.
	/// </summary>
	private static void Sign(Transform parent)
	{
		GameObject post = Make.Object("SignPost", parent, typeof(Rigidbody), typeof(DynamicObject));
		post.transform.position = BridgeController.CoordWorld(signAt) + new Vector3(0f, 0f, 2f);
		post.GetComponent<Rigidbody>().isKinematic = true;
		post.GetComponent<Rigidbody>().mass = 100f;
		GameObject sign = Make.Object("Sign", post.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(FixedJoint), typeof(DestroyOnJointBreak),
			typeof(MeshFilter), typeof(MeshRenderer));
		sign.GetComponent<Rigidbody>().mass = 0.05f;
		sign.GetComponent<FixedJoint>().connectedBody = post.GetComponent<Rigidbody>();
		sign.GetComponent<FixedJoint>().breakForce = 1f;
		sign.GetComponent<DestroyOnJointBreak>().effect = Make.Prefab("Puff", null, typeof(DestroyEffect)).transform;
	}
}
