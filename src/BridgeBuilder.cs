/*
 * Turns build-mode pointer input into bridge edits. A finger press picks the nearest existing
 * joint, but only if it lies within the on-screen selection radius. Drag moves snap to the grid
 * and redraw a preview link through BridgeController. Lifting the finger checks the preview
 * against the link count and scoring, then commits the link as an undoable edit. A single tap
 * removes the joint or link under it. Every handler first checks IsBuilding, so input is ignored
 * outside the Build state or while the JointMover has control. The drag state lives in
 * dragStartJoint, dragEndPosition and isDraggingLink, which only these handlers share.
 */
using System;
using System.Collections;
using OldFingerGestures;
using TordeRel;
using UnityEngine;

/// <summary>
/// Build-mode input: maps the pointer onto the construction plane's grid, drags new links out of
/// joints (showing a preview), commits them within the budget and the link cap, deletes tapped
/// elements, and holds the selected material.
/// </summary>
public class BridgeBuilder : InitializationBehaviour
{
	[Tooltip("Radius around a pressed point, in centimeters, in which a joint counts as hit."), SerializeField]
	private float selectionRadiusInCentimeters = 0.5f;

	public event Action BuildLimitReached;
	public event Action<BridgeLinkType> MaterialSelected;
	public event Action BridgeLinkAdded;

	private BridgeController bridgeController;
	private ConstructionPlane constructionPlane;
	private LevelStateMachine levelStateMachine;
	private StuntsInput stuntsInput;
	private Scoring scoring;
	private JointMover jointMover;
	private BridgeLinkToggler bridgeLinkToggler;

	private BridgeLinkType currentBuildType = BridgeLinkType.Wood;
	private BridgeJoint dragStartJoint;
	private Vector2 dragEndPosition;
	private bool isDraggingLink;

	protected override IEnumerable AwakeEx()
	{
		// The joint mover and the toggler wait for this builder, so they are looked up without waiting.
		jointMover = FindObjectOfType<JointMover>();
		bridgeLinkToggler = FindObjectOfType<BridgeLinkToggler>();
		return WaitAll(
			base.AwakeEx(),
			GetService(out bridgeController),
			GetService(out constructionPlane),
			GetService(out levelStateMachine),
			GetService(out stuntsInput),
			GetService(out scoring));
	}

	protected override void OnEnableEx()
	{
		// Handlers are attached only while the component is enabled, so a disabled builder reacts
		// to no input at all.
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerDragMove += OnFingerDragMove;
		FingerGestures.OnFingerUp += OnFingerUp;
		stuntsInput.SingleTapped += OnTap;
	}

	protected override void OnDisableEx()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerDragMove -= OnFingerDragMove;
		FingerGestures.OnFingerUp -= OnFingerUp;
		stuntsInput.SingleTapped -= OnTap;
	}

	public BridgeLinkType GetCurrentBuildType()
	{
		return currentBuildType;
	}

	public void SetCurrentBuildType(BridgeLinkType type)
	{
		// Setting the material already selected returns early, so MaterialSelected and SetChanged
		// fire only on a real change.
		if (currentBuildType == type)
			return;
		currentBuildType = type;
		if (MaterialSelected != null)
			MaterialSelected(type);
		SetChanged();
	}

	/// <summary>
	/// The point of the construction plane under the screen position.
	/// </summary>
	public bool GetPlanePosition(Vector2 screenPosition, out Vector2 planePosition)
	{
		planePosition = Vector2.zero;
		Camera camera = Camera.main;
		Collider plane = constructionPlane.GetCollider();
		RaycastHit hit;
		if (camera == null || plane == null || !plane.Raycast(camera.ScreenPointToRay(screenPosition), out hit, 10000f))
			return false;
		planePosition = BridgeController.CoordPlane(hit.point);
		return true;
	}

	/// <summary>
	/// Like GetPlanePosition, snapped to the grid (its step is in world units).
	/// </summary>
	public bool GetGridAlignedPlanePosition(Vector2 screenPosition, out Vector2 planePosition)
	{
		if (!GetPlanePosition(screenPosition, out planePosition))
			return false;
		// The rounding interval is in world units and plane space is half world scale, so the step
		// is halved. With an interval of 0.5 the step is 0.25, and x = 0.37 gives 0.37 / 0.25 =
		// 1.48, which rounds to 1 and snaps to 0.25.
		float step = constructionPlane.GetRoundingInterval() * 0.5f;
		planePosition = new Vector2(Mathf.Round(planePosition.x / step) * step, Mathf.Round(planePosition.y / step) * step);
		return true;
	}

	private float GetSelectionRadiusInPlane(Vector2 planePosition)
	{
		Vector2 shifted;
		Camera camera = Camera.main;
		// Converts the radius from centimetres into plane units. The press point is projected to
		// the screen and shifted right by the radius in pixels (0.5 cm at 60 dots per cm is 30
		// px). Both points are cast back onto the plane, and their distance is the radius in plane
		// units.
		Vector3 screen = camera.WorldToScreenPoint(BridgeController.CoordWorld(planePosition));
		float pixels = selectionRadiusInCentimeters * ScreenDimension.GetDotsPerCentimeter();
		Vector2 center;
		// If either point misses the plane the radius is 0, so only an exact hit would count as a
		// selection.
		if (!GetPlanePosition(screen, out center) || !GetPlanePosition((Vector2)screen + new Vector2(pixels, 0f), out shifted))
			return 0f;
		return (shifted - center).magnitude;
	}

	public bool IsJointInsideLongPressScreenSelectionRadius(Vector2 jointPlanePosition, Vector2 pressPlanePosition)
	{
		return (jointPlanePosition - pressPlanePosition).magnitude <= GetSelectionRadiusInPlane(pressPlanePosition);
	}

	/// <summary>
	/// The joint (or, with includeLinks, the link) under the screen position that the player may
	/// remove; anchors are not removable.
	/// </summary>
	public BridgeConstructionElement GetRemovableElement(Vector2 screenPosition, bool includeLinks)
	{
		Vector2 planePosition;
		if (!GetPlanePosition(screenPosition, out planePosition))
			return null;
		return bridgeController.GetElementAt(planePosition, GetSelectionRadiusInPlane(planePosition), includeLinks);
	}

	private bool IsBuilding
	{
		// Building needs both the Build level state and no joint drag in progress by the
		// JointMover (or no JointMover at all).
		get { return levelStateMachine.state == LevelState.Build && (jointMover == null || !jointMover.isInControl); }
	}

	private void OnFingerDown(int fingerIndex, Vector2 screenPosition)
	{
		// Every press clears the previous drag, so a stale start joint can never carry over into a
		// new gesture.
		isDraggingLink = false;
		dragStartJoint = null;
		Vector2 planePosition;
		Vector2 jointPosition = Vector2.zero;
		if (!IsBuilding || !stuntsInput.tutorialAllowsBuilding || !GetPlanePosition(screenPosition, out planePosition))
			return;
		// GetNearestJointPosition returns the nearest joint however far away it is, so the radius
		// test is what limits selection to joints near the press.
		if (bridgeController.GetNearestJointPosition(planePosition, ref jointPosition)
			&& IsJointInsideLongPressScreenSelectionRadius(jointPosition, planePosition))
		{
			dragStartJoint = bridgeController.GetJointAt(jointPosition);
		}
	}

	private void OnFingerDragMove(int fingerIndex, Vector2 screenPosition, Vector2 delta)
	{
		if (dragStartJoint == null || !IsBuilding)
		{
			return;
		}
		Vector2 planePosition;
		if (!GetGridAlignedPlanePosition(screenPosition, out planePosition))
			return;
		// A drag only counts once a move has snapped to the grid; a press and release without a
		// valid move adds nothing.
		isDraggingLink = true;
		dragEndPosition = planePosition;
		bridgeController.ShowBuildingUILink(currentBuildType, dragStartJoint.GetOriginalPos(), planePosition);
	}

	private void OnFingerUp(int fingerIndex, Vector2 screenPosition, float timeHeldDown)
	{
		if (!isDraggingLink)
			return;
		isDraggingLink = false;
		Vector2 from = dragStartJoint.GetOriginalPos();
		dragStartJoint = null;
		// Measured before the preview is destroyed, because both checks read the preview. With no
		// preview (for example when the end snapped onto the start) the limit check is skipped,
		// and AddLink rejects equal ends itself.
		bool withinLimits = bridgeController.GetTotalLinkCountBuildingUI() == 0 || scoring.CanBuildCurrentBuildingUI();
		bridgeController.DestroyAllBuildingUIElements();
		// The preview is removed even when the level has left Build mode in the meantime; only the
		// commit is skipped.
		if (!IsBuilding)
			return;
		if (!withinLimits)
		{
			if (BuildLimitReached != null)
				BuildLimitReached();
			return;
		}
		// Cables never become track. Other materials let the controller decide from the link's
		// angle.
		BuildTrackMode trackMode = currentBuildType == BridgeLinkType.Cable ? BuildTrackMode.BridgeOnly : BuildTrackMode.TrackOrBridge;
		// AddLinkWithChangeNotification returns null when the link is rejected (overlap, no-build
		// area, too long), so BridgeLinkAdded fires only for a link that was actually built.
		if (bridgeController.AddLinkWithChangeNotification(currentBuildType, from, dragEndPosition, trackMode, true, true, true, false, null) != null
			&& BridgeLinkAdded != null)
		{
			BridgeLinkAdded();
		}
	}

	/// <summary>
	/// A tap removes the joint or link under it; drawbridge pieces are toggled by BridgeLinkToggler instead.
	/// </summary>
	private void OnTap(Vector2 screenPosition)
	{
		if (!IsBuilding || !stuntsInput.tutorialAllowsDeletion)
			return;
		BridgeConstructionElement element = GetRemovableElement(screenPosition, true);
		BridgeLink link = element as BridgeLink;
		// Left and right drawbridge pieces are protected from deletion only while a
		// BridgeLinkToggler exists; without one they are removed like any other link.
		if (element == null || (bridgeLinkToggler != null && link != null
			&& (link.LinkType == BridgeLinkType.BridgeLeft || link.LinkType == BridgeLinkType.BridgeRight)))
			return;
		bridgeController.RemoveElementByUser(element);
	}
}
