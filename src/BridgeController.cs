/*
 * Owns every joint and link of the bridge in two lists and is the single place that creates,
 * removes and counts them. All additions pass the same rules: distinct ends, a length limit, no
 * overlap and no no-build area. User edits are recorded on a construction stack, so each one can
 * be undone as a single step. Registered level-state transitions start and stop the simulation.
 * Starting takes a snapshot of the built bridge; stopping resets the joints and rebuilds the
 * bridge from that snapshot if links broke. While the simulation runs, FixedUpdate steps links,
 * then joints, then notifies vehicle wheels. Preview ("building UI") elements live in the same
 * lists but are filtered out of counts, lookups and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf.UnityDataTypes;
using TordeRel;
using UnityEngine;

/// <summary>
/// The level's bridge: its joints and links, adding and removing them with undo, pricing, the
/// track rules, and the bridge physics that runs in the fixed step while the level simulates or
/// drives. Plane space (x, y) is half world scale with x mirrored; the plane is z = 0.
/// </summary>
public class BridgeController : InitializationBehaviour
{
	public enum CollisionPrecision
	{
		disabled,
		precise,
		fast
	}

	/// <summary>
	/// The engine's quality levels, in their order.
	/// </summary>
	public enum GraphicsQuality
	{
		Fastest,
		Fast,
		Simple,
		/// <summary>
		/// GetGraphicsQuality clamps the engine's level into this range, so any level above the
		/// last value reads as Fantastic.
		/// </summary>
		Good,
		Beautiful,
		Fantastic
	}

	public GameObject jointPrefab;
	public GameObject linkPrefab;
	public Material jointMaterial;
	public BridgeLinkMaterialSet linkMaterialSet = new BridgeLinkMaterialSet();
	public BridgeLinkMaterialSet trackMaterialSet = new BridgeLinkMaterialSet();

	public CollisionPrecision linkCollisionPrecision = CollisionPrecision.disabled;
	public bool preventsWheelsFromPassingThroughTracks = true;
	public bool batchableLinks = false;

	// physics, in plane units
	public float Joint_Mass = 0.2f;
	public float ExponentialVelocityDamping = 10f;
	public float ConstantDragMaxVelocity = 3f;
	public float ConstantDragStrength = 0.3f;
	public float GravityForAcceleration = 4.905f;
	public float GravityForBridgeForce = 1.5f;
	public float LinkForceSmoothFactor = 3f;
	public float LinkForceSmoothFactorColor = 10f;
	public float MinOverlappingLinkAngle = 10f;
	public float MinOverlappingLinkJointDistance = 0.1f;
	public float VehicleBridgeCollisionForceFactor = 0.1f;
	public float vehicleTrackCollisionParallelForceFactor = 0.1f;
	public float maxPassThroughRadiusRatio = 0.5f;
	public float trackWheelDistanceOffset = 0f;
	public float horizontalAccelerationCurvePower = 1f;
	public float maxVelocity = 20f;

	// per link type: Wood, Steel, Cable (other types use steel's values)
	public float[] massPerMeter = { 1f, 1.5f, 0.5f };
	public float[] stiffness = { 300f, 600f, 400f };
	public float[] breakForce = { 20f, 150f, 80f };

	// costs and limits
	public float Wood_Costs = 400f;
	public float Steel_Costs = 800f;
	public float Cable_Costs = 600f;
	public int CostsPerJoint = 100;
	public int MaximumAllowedLinks = 200;
	public float maxLinkLength = 2f;
	public float maxTrackAngleToXAxis = 30f;
	public float maxTrackAngleToExistingTrack = 45f;

	public event Action VehicleWheelPhysicsUpdated;
	public event Action<BridgeLink> BridgeLinkBroken;
	public event Action BridgeChanged;
	public event Action BridgeElementDeletedByUser;

	public bool isSimulationRunning { get; private set; }
	public bool isPlacingElement { get; set; }

	/// <summary>
	/// Preview and broken elements are kept in these same lists; callers choose which ones they see
	/// by filtering on IsBuildingUIElement and IsBroken.
	/// </summary>
	private readonly List<BridgeJoint> joints = new List<BridgeJoint>();
	private readonly List<BridgeLink> links = new List<BridgeLink>();
	private readonly BridgeConstructionStack constructionStack = new BridgeConstructionStack();
	private BridgeSaveData bridgeBeforeSimulation;
	private LevelStateMachine levelStateMachine;

	protected override IEnumerable AwakeEx()
	{
		// Without a level state machine no transitions are registered, so the simulation is never
		// started by a level state.
		yield return WaitAll(base.AwakeEx(), TryGetService(out levelStateMachine));
		if (levelStateMachine == null)
			yield break;
		// StartSimulation is hooked onto every valid transition into Drive and onto Build to
		// Simulate. StopSimulation is hooked onto each way back to Build.
		foreach (var transition in new[] { LevelState.Build, LevelState.StartDrive, LevelState.Drive, LevelState.Replay, LevelState.LevelFinish })
		{
			if (LevelStateMachine.IsValidTransition(transition, LevelState.Drive))
				levelStateMachine.Add(new LevelStateMachineTransitionAction(transition, LevelState.Drive, StartSimulation, -10));
		}
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Simulate, StartSimulation, -10));
		foreach (var transition in new[] { LevelState.Simulate, LevelState.Drive, LevelState.LevelFinish, LevelState.Replay })
		{
			levelStateMachine.Add(new LevelStateMachineTransitionAction(transition, LevelState.Build, StopSimulation, -10));
		}
	}

	protected override void OnDestroyEx()
	{
		if (levelStateMachine != null)
		{
			levelStateMachine.Remove(StartSimulation);
			levelStateMachine.Remove(StopSimulation);
		}
	}

	public static Vector3 CoordWorld(Vector2 plane)
	{
		// CoordPlane is the exact inverse of this. Plane (1, 0.5) becomes world (-2, 1, 0) and
		// converts back to (1, 0.5); any world z is dropped.
		return new Vector3(-2f * plane.x, 2f * plane.y, 0f);
	}

	public static Vector2 CoordPlane(Vector3 world)
	{
		return new Vector2(-world.x, world.y) * 0.5f;
	}

	public static GraphicsQuality GetGraphicsQuality()
	{
		return (GraphicsQuality)Mathf.Clamp(QualitySettings.GetQualityLevel(), 0, (int)GraphicsQuality.Fantastic);
	}

	public static bool AreJointPositionsTheSame(Vector2 a, Vector2 b)
	{
		// Positions count as the same joint when they are less than 0.01 apart (0.01 squared is
		// 0.0001).
		return (a - b).sqrMagnitude < 0.0001f;
	}

	public void RegisterJoint(BridgeJoint joint)
	{
		// Registering twice is a no-op, so a joint is never listed or updated twice.
		if (!joints.Contains(joint))
			joints.Add(joint);
	}

	public void UnregisterJoint(BridgeJoint joint)
	{
		joints.Remove(joint);
	}

	public void RegisterLink(BridgeLink link)
	{
		if (!links.Contains(link))
			links.Add(link);
	}

	public void UnregisterLink(BridgeLink link)
	{
		links.Remove(link);
	}

	private static int TypeIndex(BridgeLinkType type)
	{
		switch (type)
		{
			case BridgeLinkType.Wood: return 0;
			case BridgeLinkType.Cable:
			case BridgeLinkType.Linking: return 2;
			default: return 1;
		}
	}

	public float GetMass(BridgeLinkType type)
	{
		return massPerMeter[TypeIndex(type)];
	}

	public float GetBreakForce(BridgeLinkType type)
	{
		return breakForce[TypeIndex(type)];
	}

	/// <summary>
	/// Force along the link: positive when compressed, negative when stretched, proportional to
	/// the strain. Cables (and linking beams) only pull.
	/// </summary>
	public float ComputeLinkForce(BridgeLinkType type, float restLength, float actualLength)
	{
		// A rest length of zero or less yields no force instead of dividing by zero.
		if (restLength <= 0f)
			return 0f;
		// With rest 2 and actual 1.9, strain is 0.05 and wood gives 300 × 0.05 = 15 (compression).
		// A cable stretched to 2.1 gives 400 × -0.05 = -20, while a compressed cable gives 0.
		float strain = (restLength - actualLength) / restLength;
		if (strain > 0f && TypeIndex(type) == 2)
			return 0f;
		return stiffness[TypeIndex(type)] * strain;
	}

	public Vector2 GetGravityForAcceleration()
	{
		return new Vector2(0f, -GravityForAcceleration);
	}

	public Vector2 GetGravityForBridgeForce()
	{
		return new Vector2(0f, -GravityForBridgeForce);
	}

	public BridgeLinkMaterialSet GetMaterialSet(BridgeLinkType type, bool isTrack)
	{
		// The link type is not used; only the track flag selects the set.
		return isTrack ? trackMaterialSet : linkMaterialSet;
	}

	public BridgeLinkVertexData GetLinkVertexData(BridgeLinkType type, bool isTrack, Vector3[] vertices)
	{
		var data = new BridgeLinkVertexData();
		data.color = new Color[vertices.Length];
		// Each vertex's x is negated, matching the mirrored x of plane space; the colours start at
		// their default values.
		data.localPos = vertices.Select(v => -v.x).ToArray();
		return data;
	}

	/// <summary>
	/// The stress view is on while the bridge is simulated without a vehicle.
	/// </summary>
	public bool GetShowStress()
	{
		return isSimulationRunning && levelStateMachine != null && levelStateMachine.state == LevelState.Simulate;
	}

	public void LimitVelocity(Rigidbody body)
	{
		if (body != null && body.velocity.magnitude > maxVelocity)
			body.velocity = body.velocity.normalized * maxVelocity;
	}

	public void PlayCollisionSound(BridgeConstructionElement element, string id)
	{
		if (isSimulationRunning)
			AudioController.Play(id, element.transform);
	}

	public void _NotifyBridgeLinkBroken(BridgeLink link)
	{
		if (BridgeLinkBroken != null)
			BridgeLinkBroken(link);
	}

	public void FireBridgeChangedEvent()
	{
		if (BridgeChanged != null)
			BridgeChanged();
		SetChanged();
	}

	private IEnumerable<BridgeLink> BridgeLinks
	{
		// Built, intact links only; counts, overlap tests, removal by position and saving all go
		// through this.
		get { return links.Where(l => !l.IsBuildingUIElement && !l.IsBroken()); }
	}

	public int GetTotalLinkCount()
	{
		return BridgeLinks.Count();
	}

	public int GetTotalLinkCountBuildingUI()
	{
		// Counts only preview links; BridgeBuilder uses this to tell whether a preview exists at
		// all.
		return links.Count(l => l.IsBuildingUIElement);
	}

	public int GetBridgeValue(BridgeLinkCounter fill)
	{
		return GetValue(fill, false);
	}

	public int GetBridgeValueWithBuildElements(BridgeLinkCounter fill)
	{
		return GetValue(fill, true);
	}

	private int GetValue(BridgeLinkCounter fill, bool withBuildingUI)
	{
		// The counter is zeroed first, so it reflects only this call. Broken links are still
		// counted and priced here, unlike in BridgeLinks.
		fill.SetZero();
		int value = 0;
		foreach (var link in links.Where(l => withBuildingUI || !l.IsBuildingUIElement))
		{
			fill[link.LinkType]++;
			value += link.GetCosts();
		}
		foreach (var joint in joints.Where(j => withBuildingUI || !j.IsBuildingUIElement))
		{
			value += joint.GetCosts();
		}
		return value;
	}

	public BridgeJoint GetJointAt(Vector2 position)
	{
		// Preview joints are never returned, so a new link always attaches to a built joint when
		// one sits at that spot.
		return joints.FirstOrDefault(j => !j.IsBuildingUIElement && AreJointPositionsTheSame(j.GetOriginalPos(), position));
	}

	public bool GetNearestJointPosition(Vector2 position, ref Vector2 jointPosition)
	{
		// Returns the nearest joint however far away it is, and false only when no built joint
		// exists; jointPosition is left unchanged then.
		BridgeJoint nearest = joints.Where(j => !j.IsBuildingUIElement)
			.OrderBy(j => (j.GetOriginalPos() - position).sqrMagnitude).FirstOrDefault();
		if (nearest == null)
			return false;
		jointPosition = nearest.GetOriginalPos();
		return true;
	}

	/// <summary>
	/// A position is free unless a link (not one of ignoreJoint's, not one ending there) runs
	/// through it; preview links count only with includeBuildingUI.
	/// </summary>
	public bool CanAddLinkAtPosition(Vector2 position, bool includeBuildingUI, BridgeJoint ignoreJoint)
	{
		foreach (var link in links)
		{
			if (link.IsBroken() || (link.IsBuildingUIElement && !includeBuildingUI))
				continue;
			if (ignoreJoint != null && (link.GetJoint(0) == ignoreJoint || link.GetJoint(1) == ignoreJoint))
				continue;
			// A link that ends exactly at the position never blocks it, since a new joint may
			// share that end.
			if (AreJointPositionsTheSame(link.GetJoint(0).GetOriginalPos(), position) || AreJointPositionsTheSame(link.GetJoint(1).GetOriginalPos(), position))
				continue;
			if (link.IsPositionBlocked(position, MinOverlappingLinkJointDistance))
				return false;
		}
		return true;
	}

	/// <summary>
	/// A link needs two distinct ends, no farther apart than maxLinkLength, and may neither
	/// touch a no-build area nor overlap another link.
	/// </summary>
	public bool CanAddLink(BridgeLinkType type, Vector2 from, Vector2 to, BridgeLink ignore)
	{
		// The 0.001 tolerance lets links of exactly maxLinkLength pass despite rounding; with a
		// maximum of 2, a length of 2.0009 is accepted.
		if (AreJointPositionsTheSame(from, to) || (to - from).magnitude > maxLinkLength + 0.001f || IsInNoBuildArea(from, to))
			return false;
		return !BridgeLinks.Any(l => l != ignore && l.DoesOverlap(from, to));
	}

	/// <summary>
	/// Whether a link between two plane positions touches a no-build area: a collider that the area shows (while building)
	/// holds its start in its bounds or is hit on the way to its end.
	/// </summary>
	private static bool IsInNoBuildArea(Vector2 from, Vector2 to)
	{
		Vector3 start = CoordWorld(from), end = CoordWorld(to);
		RaycastHit hit;
		// The bounds test catches a start inside a collider, where a ray cast from inside would
		// report no hit. The ray's length is the segment's length, so colliders beyond the end do
		// not count.
		return FindObjectsOfType<NoBuildArea>().Any(area => area.GetComponentsInChildren<Collider>()
			.Any(c => c.bounds.Contains(start) || c.Raycast(new Ray(start, end - start), out hit, (end - start).magnitude)));
	}

	public BridgeLink AddLink(BridgeLinkType linkType, Vector2 from, Vector2 to, BuildTrackMode trackMode,
		bool RebuildParticleEffects = true, bool stopIfLinkIsTooLong = true, bool RevertOnNonDrivable = true,
		bool LowPriority = false, Vector2? overrideTriggeredByTap = null)
	{
		if (AreJointPositionsTheSame(from, to))
			return null;
		if (stopIfLinkIsTooLong && (to - from).magnitude > maxLinkLength + 0.001f)
			return null;
		// Same rules as CanAddLink, except that the length check can be switched off;
		// RebuildBridge does this when restoring saved links.
		if (BridgeLinks.Any(l => l.DoesOverlap(from, to)) || IsInNoBuildArea(from, to))
			return null;
		BuildTrackMode resolved = ResolveTrackMode(linkType, from, to, trackMode);
		// Both ends go through GetOrCreateJoint, so links meeting at one position share one joint.
		BridgeLink link = CreateLink(linkType, GetOrCreateJoint(from, false), GetOrCreateJoint(to, false), resolved, false, false);
		// The tap position is held until the next undo step is recorded, which takes it.
		if (overrideTriggeredByTap.HasValue)
			lastTap = overrideTriggeredByTap;
		return link;
	}

	/// <summary>
	/// Set by AddLink and cleared by whichever undo step is recorded next, so one tap is attached
	/// to exactly one step.
	/// </summary>
	private Vector2? lastTap;

	/// <summary>
	/// Adds the link as a user edit: one undo step removes it again, and the bridge reports the
	/// change. An arched piece rebuilt on a tap (forcedArchCenter, the tap's screen position) gets its
	/// arch on the half of the link that was tapped.
	/// </summary>
	public BridgeLink AddLinkWithChangeNotification(BridgeLinkType linkType, Vector2 from, Vector2 to, BuildTrackMode trackMode,
		bool RebuildParticleEffects, bool stopIfLinkIsTooLong, bool RevertOnNonDrivable, bool LowPriority, Vector2? forcedArchCenter)
	{
		if (forcedArchCenter.HasValue)
			linkType = forcedArchCenter.Value.x < Camera.main.WorldToScreenPoint(CoordWorld((from + to) * 0.5f)).x ? BridgeLinkType.BridgeLeft : BridgeLinkType.BridgeRight;
		BridgeLink link = AddLink(linkType, from, to, trackMode, RebuildParticleEffects, stopIfLinkIsTooLong, RevertOnNonDrivable, LowPriority, forcedArchCenter);
		if (link != null)
		{
			// The recorded step removes the link, so undoing this edit takes the link away again.
			// Nothing is recorded when the add was rejected.
			AddRemoveLinkUndoStep(from, to, link.IsTrack);
			FireBridgeChangedEvent();
		}
		return link;
	}

	private BuildTrackMode ResolveTrackMode(BridgeLinkType linkType, Vector2 from, Vector2 to, BuildTrackMode trackMode)
	{
		if (trackMode != BuildTrackMode.TrackOrBridge)
			return trackMode == BuildTrackMode.Track ? BuildTrackMode.Track : BuildTrackMode.None;
		var saveData = new BridgeLinkSaveData { linkType = linkType, posFrom = (float2)from, posTo = (float2)to, isTrack = trackMode };
		// In TrackOrBridge mode cables are never track; for other types AutoTrackBuildMode decides
		// from the angle to the x axis and to existing track.
		bool isTrack = linkType != BridgeLinkType.Cable
			&& AutoTrackBuildMode.IsTrack(saveData, maxTrackAngleToXAxis, maxTrackAngleToExistingTrack, GetJointAt, w => CoordPlane(w));
		return isTrack ? BuildTrackMode.Track : BuildTrackMode.None;
	}

	private BridgeJoint GetOrCreateJoint(Vector2 position, bool isBuildingUI)
	{
		// A built joint already at this position is reused, so a preview link starting at a real
		// joint attaches to it, and only new ends become preview joints.
		BridgeJoint joint = GetJointAt(position);
		if (joint != null)
			return joint;
		GameObject instance = jointPrefab.Instantiate(transform, CoordWorld(position), active: InstiantiateActive.AlwaysActivate);
		joint = instance.GetComponent<BridgeJoint>();
		joint.IsBuildingUIElement = isBuildingUI;
		joint.SetOriginalPosition(position);
		return joint;
	}

	private BridgeLink CreateLink(BridgeLinkType linkType, BridgeJoint from, BridgeJoint to, BuildTrackMode trackMode, bool isBuildingUI, bool setInvalid)
	{
		GameObject instance = linkPrefab.Instantiate(transform, active: InstiantiateActive.AlwaysActivate);
		BridgeLink link = instance.GetComponent<BridgeLink>();
		link.Init(linkType, from, to, trackMode, isBuildingUI, setInvalid);
		return link;
	}

	/// <summary>
	/// Shows the preview of the link the player is dragging; it is invalid (red) where it can't
	/// be built.
	/// </summary>
	public BridgeLink ShowBuildingUILink(BridgeLinkType linkType, Vector2 from, Vector2 to)
	{
		// Any earlier preview is removed first, so at most one preview link exists.
		DestroyAllBuildingUIElements();
		if (AreJointPositionsTheSame(from, to))
			return null;
		bool canAdd = CanAddLink(linkType, from, to, null);
		isPlacingElement = true;
		// The preview is always drawn as non-track, and marked invalid when CanAddLink would
		// reject it.
		return CreateLink(linkType, GetOrCreateJoint(from, true), GetOrCreateJoint(to, true), BuildTrackMode.None, true, !canAdd);
	}

	public void DestroyAllBuildingUIElements()
	{
		isPlacingElement = false;
		// Iterates over copies, so destroying elements cannot disturb the lists being looped over.
		// Links are detached before joints are destroyed, and only joints marked as preview are
		// removed, so built joints used by a preview stay.
		foreach (var link in links.Where(l => l.IsBuildingUIElement).ToList())
		{
			link.DetachJoints();
			link.Destroy();
		}
		foreach (var joint in joints.Where(j => j.IsBuildingUIElement).ToList())
		{
			joint.DestroyMyself();
		}
	}

	public void RemoveLink(BridgeLink link, bool addUndoStep = true)
	{
		if (link == null)
			return;
		// The recorded step adds the link back with its ends, type and track flag, so undo
		// restores it.
		if (addUndoStep && link.GetJoint(0) != null)
			AddAddLinkUndoStep(link.GetJoint(0).GetOriginalPos(), link.GetJoint(1).GetOriginalPos(), link.LinkType, link.IsTrack);
		link.DetachJoints();
		link.Destroy();
	}

	public void RemoveLink(Vector2 from, Vector2 to, bool addUndoStep)
	{
		// Matches the link in either direction; if none matches, RemoveLink gets null and does
		// nothing.
		BridgeLink link = BridgeLinks.FirstOrDefault(l =>
			(AreJointPositionsTheSame(l.GetJoint(0).GetOriginalPos(), from) && AreJointPositionsTheSame(l.GetJoint(1).GetOriginalPos(), to)) ||
			(AreJointPositionsTheSame(l.GetJoint(0).GetOriginalPos(), to) && AreJointPositionsTheSame(l.GetJoint(1).GetOriginalPos(), from)));
		RemoveLink(link, addUndoStep);
	}

	/// <summary>
	/// Removes a link, or a joint with all its links, as one undoable user edit.
	/// </summary>
	public void RemoveElementByUser(BridgeConstructionElement element)
	{
		var joint = element as BridgeJoint;
		// The group makes removing a joint's links a single step, so one undo restores all of
		// them.
		StartUndoGroup();
		if (joint != null)
		{
			foreach (var link in joint.GetLinks())
				RemoveLink(link);
		}
		else
		{
			RemoveLink(element as BridgeLink);
		}
		EndUndoGroup();
		FireBridgeChangedEvent();
		if (BridgeElementDeletedByUser != null)
			BridgeElementDeletedByUser();
	}

	/// <summary>
	/// The joint or link whose drawn shape is nearest to the plane position, within radius.
	/// </summary>
	public BridgeConstructionElement GetElementAt(Vector2 position, float radius, bool includeLinks)
	{
		// Grounded joints (anchors) are never candidates. A joint within the radius wins over any
		// link, so links are only found away from joints.
		BridgeJoint joint = joints.Where(j => !j.IsBuildingUIElement && !j.Grounded)
			.OrderBy(j => (j.GetOriginalPos() - position).sqrMagnitude).FirstOrDefault();
		if (joint != null && (joint.GetOriginalPos() - position).magnitude <= radius)
			return joint;
		if (!includeLinks)
			return null;
		return BridgeLinks.FirstOrDefault(l => l.IsPositionBlocked(position, radius));
	}

	public void ClearBridge()
	{
		StartUndoGroup();
		// A snapshot is taken first, because the loop removes links from the bridge it walks.
		foreach (var link in BridgeLinks.ToList())
			RemoveLink(link);
		EndUndoGroup();
		FireBridgeChangedEvent();
	}

	public void DestroyAllJointsWithinRadius(Vector2 centre, float radius)
	{
		// Uses the simulated position, not the built one. Links are broken rather than removed, so
		// StopSimulation detects the damage and rebuilds the bridge.
		foreach (var joint in joints.Where(j => !j.Grounded && (j.GetCurrentPos() - centre).magnitude <= radius).ToList())
		{
			foreach (var link in joint.GetLinks())
			{
				if (!link.IsBroken())
					link.Break();
			}
		}
	}

	public void StartUndoGroup()
	{
		constructionStack.StartGroup();
	}

	public void EndUndoGroup()
	{
		constructionStack.EndGroup();
	}

	public void UndoLastConstructionStep()
	{
		// Undo is ignored while simulating. Otherwise the preview is cleared first, and the change
		// event fires only when a step was actually performed.
		if (isSimulationRunning)
			return;
		DestroyAllBuildingUIElements();
		if (constructionStack.PerformLastStep())
			FireBridgeChangedEvent();
	}

	/// <summary>
	/// Records a step that adds a link back; RemoveLink calls it when a link is removed.
	/// </summary>
	public void AddAddLinkUndoStep(Vector2 from, Vector2 to, BridgeLinkType linkType, bool isTrack)
	{
		constructionStack.Add(new BridgeConstructionStep(this)
		{
			action = BridgeConstructionStep.Action.AddLink,
			posFrom = from,
			posTo = to,
			linkType = linkType,
			isTrack = isTrack ? BuildTrackMode.Track : BuildTrackMode.None,
			triggeredByTap = lastTap
		});
		lastTap = null;
	}

	public void AddRemoveLinkUndoStep(Vector2 from, Vector2 to, bool isTrack)
	{
		constructionStack.Add(new BridgeConstructionStep(this)
		{
			action = BridgeConstructionStep.Action.RemoveLink,
			posFrom = from,
			posTo = to,
			isTrack = isTrack ? BuildTrackMode.Track : BuildTrackMode.None,
			triggeredByTap = lastTap
		});
		lastTap = null;
	}

	/// <summary>
	/// The current bridge; an empty one when nothing was built.
	/// </summary>
	public BridgeSaveData GetStoredBridgeForSerialization()
	{
		// While simulating, the snapshot from before the start is returned, so a bent or broken
		// bridge is never saved. Only built, intact links are stored; joints follow from the link
		// ends.
		if (isSimulationRunning && bridgeBeforeSimulation != null)
			return bridgeBeforeSimulation;
		var data = new BridgeSaveData();
		data.links.AddRange(BridgeLinks.Select(l => l.GetSaveData()));
		return data;
	}

	/// <summary>
	/// Replaces the current bridge with the given one; the undo steps are dropped.
	/// </summary>
	public void SetBridgeFromSaveData(BridgeSaveData bridgeSaveData)
	{
		RebuildBridge(bridgeSaveData);
		// Undo steps refer to the replaced bridge, so the stack is cleared after the rebuild.
		constructionStack.Clear();
		FireBridgeChangedEvent();
	}

	private void RebuildBridge(BridgeSaveData bridgeSaveData)
	{
		DestroyAllBuildingUIElements();
		foreach (var link in links.ToList())
		{
			link.DetachJoints();
			link.Destroy();
		}
		// Anchor (grounded) joints survive, so saved links ending on them reattach through
		// GetOrCreateJoint. Each saved link keeps its track mode, and the length check is off for
		// stored links.
		foreach (var joint in joints.Where(j => !j.Grounded).ToList())
			joint.DestroyMyself();
		foreach (var link in bridgeSaveData.links)
			AddLink(link.linkType, link.posFrom, link.posTo, link.isTrack, false, false, false, false);
	}

	private void StartSimulation()
	{
		if (isSimulationRunning)
			StopSimulation();
		DestroyAllBuildingUIElements();
		// The snapshot must be taken before isSimulationRunning is set, because while running
		// GetStoredBridgeForSerialization returns the old snapshot instead.
		bridgeBeforeSimulation = GetStoredBridgeForSerialization();
		isSimulationRunning = true;
		foreach (var joint in joints)
			joint.EnableRigidbody(!joint.Grounded, true);
		foreach (var link in links)
			link.OnSimulationEnabled();
		FireBridgeChangedEvent();
	}

	/// <summary>
	/// Back to building: the joints return to where they were built; a bridge that lost links is
	/// rebuilt as it was.
	/// </summary>
	private void StopSimulation()
	{
		if (!isSimulationRunning)
			return;
		isSimulationRunning = false;
		// Damage is judged before anything is reset: either a broken link, or fewer intact links
		// than the snapshot holds.
		bool broken = links.Any(l => l.IsBroken()) || bridgeBeforeSimulation.links.Count != GetTotalLinkCount();
		foreach (var joint in joints)
		{
			joint.EnableRigidbody(false, false);
			joint.GoToInitialPosition();
		}
		foreach (var link in links)
			link.OnSimulationDisabled();
		if (broken)
			RebuildBridge(bridgeBeforeSimulation);
		bridgeBeforeSimulation = null;
		FireBridgeChangedEvent();
	}

	private void FixedUpdate()
	{
		if (!isSimulationRunning)
			return;
		// Links update before joints, and both loops walk copies so that changes to the lists
		// during an update cannot disturb the iteration. Wheels are notified only after the bridge
		// has moved.
		foreach (var link in links.ToList())
			link.PhysicsUpdate();
		foreach (var joint in joints.ToList())
			joint.PhysicsUpdate();
		if (VehicleWheelPhysicsUpdated != null)
			VehicleWheelPhysicsUpdated();
	}
}
