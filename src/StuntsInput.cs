using System;
using System.Collections;
using OldFingerGestures;
using TordeRel;
using UnityEngine;

/// <summary>
/// The level's input rules: what the tutorial lets the player do, single taps on the bridge, and
/// the finger offset that keeps a dragged joint visible above the finger on touch screens.
/// </summary>
public class StuntsInput : InitializationBehaviour
{
	public enum FingerOffsetType
	{
		Unknown,
		Mouse,
		Touch
	}

	[Tooltip("How far above the finger a dragged joint is held on touch screens, in centimeters."), SerializeField]
	private float fingerOffsetInCentimeters = 1f;

	public event Action<Vector2> SingleTapped;

	private bool _tutorialAllowsTrackToggle = true;
	private bool _tutorialAllowsConstructionClearing = true;
	private bool _tutorialAllowsBuilding = true;
	private bool _tutorialAllowsDeletion = true;

	public bool tutorialAllowsTrackToggle
	{
		get { return _tutorialAllowsTrackToggle; }
		set { _tutorialAllowsTrackToggle = value; SetChanged(); }
	}

	public bool tutorialAllowsConstructionClearing
	{
		get { return _tutorialAllowsConstructionClearing; }
		set { _tutorialAllowsConstructionClearing = value; SetChanged(); }
	}

	public bool tutorialAllowsBuilding
	{
		get { return _tutorialAllowsBuilding; }
		set { _tutorialAllowsBuilding = value; SetChanged(); }
	}

	public bool tutorialAllowsDeletion
	{
		get { return _tutorialAllowsDeletion; }
		set { _tutorialAllowsDeletion = value; SetChanged(); }
	}

	protected override IEnumerable AwakeEx()
	{
		// The joint mover waits for services that wait for this one, so it is looked up without waiting.
		JointMover jointMover = FindObjectOfType<JointMover>();
		yield return WaitAll(base.AwakeEx());
		if (jointMover != null)
			jointMover.pointerPositionWithOffset = GetPointerPositionWithOffset;
	}

	protected override void OnEnableEx()
	{
		FingerGestures.OnFingerTap += OnFingerTap;
	}

	protected override void OnDisableEx()
	{
		FingerGestures.OnFingerTap -= OnFingerTap;
	}

	private void OnFingerTap(int fingerIndex, Vector2 position)
	{
		if (SingleTapped != null)
			SingleTapped(position);
	}

	/// <summary>
	/// Touch screens hide what is under the finger, so there the pointer is offset upwards.
	/// </summary>
	public bool UseFingerOffset()
	{
		return !UnityExtensions.IsPlatformWithMouse();
	}

	public Vector2 GetPointerPositionWithOffset(Vector2 position, FingerOffsetType type)
	{
		if (type == FingerOffsetType.Unknown)
			type = UseFingerOffset() ? FingerOffsetType.Touch : FingerOffsetType.Mouse;
		if (type == FingerOffsetType.Mouse)
			return position;
		return position + new Vector2(0f, fingerOffsetInCentimeters * ScreenDimension.GetDotsPerCentimeter());
	}
}
