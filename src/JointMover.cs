/*
 * Lets the player relocate an existing bridge joint with touch gestures while the level is in
 * Build. A long press picks a joint through JointSelector and snapshots its links; a following
 * drag, once it passes a minimum on-screen distance, moves the joint to grid-aligned plane
 * positions, refreshes link lengths and rechecks validity on each event. Lifting the finger either
 * rebuilds the links at the new spot and records one undo group, or puts the joint back. The
 * current JointMovement object is the shared state: non-null means a joint is held, and listeners
 * follow along through the selected, moved and deselected events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using OldFingerGestures;
using UnityEngine;

public class JointMover : InitializationBehaviour
{
    private LongPressGestureRecognizer longPressGestureRecognizer;
    private DragGestureRecognizer dragGestureRecognizer;
    private BridgeController bridgeController;
    private BridgeBuilder bridgeBuilder;
    private FingerGesturesInputMask inputMask;
    private LevelStateMachine levelStateMachine;
    private Scoring scoring;

    
    /// <summary>
    /// Converted to pixels in IsDraggedFarEnough with ScreenDimension.GetDotsPerCentimeter.
    /// </summary>
    [Tooltip("The minimal distance in centimeters you have to drag in order to initially move the joint."), SerializeField]
    private float minimumDragDistanceInCentimeters;
    

    private JointMovement jointMovement;
    private JointSelector jointSelector;
    private bool isInEditState;

    /// <summary>
    /// Not set in this class; OnDragMoved calls it without a null check, so it must be assigned
    /// before a drag reaches a held joint.
    /// </summary>
    [NonSerialized]
    public Func<Vector2, StuntsInput.FingerOffsetType, Vector2> pointerPositionWithOffset;
    
    /// <summary>
    /// Reused by every MergeJoints call and cleared at its start.
    /// </summary>
    private List<JointMovement.Link> linksToAddCache = new List<JointMovement.Link>();
    /// <summary>
    /// These three flags make each warning below log only once for the lifetime of this component.
    /// </summary>
    private bool loggedNullLinkInCanAttach;
    private bool loggedNullJointInCanAttach;
    private bool loggedNullJointInMerge;


    public event Action<JointMovement> JointSelected;
    public event Action<JointMovement> JointMoved;
    public event Action<JointMovement> JointDeselected;


    /// <summary>
    /// True from a successful long-press selection until the finger lifts, even before any drag has
    /// started.
    /// </summary>
    public bool isInControl
    {
        get
        {
            return jointMovement != null;
        }
    }

    public bool isValidMovement
    {
        get
        {
            if(jointMovement == null)
            {
                return false;
            }

            return jointMovement.isValid;
        }
    }


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), 
        this.GetService<BridgeController>(out bridgeController), 
        this.GetService<FingerGesturesInputMask>(out inputMask), 
        this.GetService<LevelStateMachine>(out levelStateMachine), 
        this.GetService<BridgeBuilder>(out bridgeBuilder), 
        this.GetService<Scoring>(out scoring));
        
        longPressGestureRecognizer = GetComponent<LongPressGestureRecognizer>();
        dragGestureRecognizer = GetComponent<DragGestureRecognizer>();
        jointSelector = GetComponent<JointSelector>();

        // The transition actions added below only run on later state changes, so a level that is
        // already in Build has to set the flag here.
        if(levelStateMachine.state == LevelState.Build)
        {
            isInEditState = true;
        }

        // Entering Build from any of these five states enables joint editing.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartBuild, LevelState.Build, EnterEditState, 5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, EnterEditState, 5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Simulate, LevelState.Build, EnterEditState, 5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, EnterEditState, 5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Build, EnterEditState, 5));

        // Leaving Build for Simulate, Drive or Replay, or going from StartDrive to Drive, disables
        // it.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Simulate, ExitEditState, -5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, ExitEditState, -5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, ExitEditState, -5));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Replay, ExitEditState, -5));
    }

    /// <summary>
    /// Removes both edit-state handlers by method, skipping this when no state machine was
    /// obtained.
    /// </summary>
    protected override void OnDestroyEx()
    {
        if(levelStateMachine != null)
        {
            levelStateMachine.Remove(EnterEditState);
            levelStateMachine.Remove(ExitEditState);
        }

        base.OnDestroyEx();
    }
    
    
	protected override void OnEnableEx()
    {
	    longPressGestureRecognizer.OnLongPress += OnLongPress;
        dragGestureRecognizer.OnDragMove += OnDragMoved;

	    // FingerGestures.OnFingerUp is a static event, so it is unsubscribed in OnDisableEx along
	    // with the recognizer handlers.
	    FingerGestures.OnFingerUp += OnFingerUp;
	}

    protected override void OnDisableEx()
    {
	    longPressGestureRecognizer.OnLongPress -= OnLongPress;
        dragGestureRecognizer.OnDragMove -= OnDragMoved;

	    FingerGestures.OnFingerUp -= OnFingerUp;
	}
    
    
    private void EnterEditState()
    {
        isInEditState = true;
    }

    private void ExitEditState()
    {
        isInEditState = false;
    }
    
    private void OnLongPress(LongPressGestureRecognizer recognizer)
    {
        // try to select a joint
        if(isInControl)
        {
            return;
        }

        if(!isInEditState)
        {
            return;
        }

        // Without an input mask no GUI check is made and the press always goes on to joint
        // selection.
        if(inputMask != null && inputMask.IsPointerBlockedByGui(recognizer.Position))
        {
            return;
        }

        TryToSelectJoint(bridgeController);
    }
    
    /// <summary>
    /// Check if we can start moving the selected joint by drag.
    /// </summary>
    /// <param name="recognizer">Recognizer.</param>
	private void OnDragMoved(DragGestureRecognizer recognizer)
    {
        if(!isInControl)
        {
            return;
        }

        Vector2 gridAlignedPlanePosition;
        // The drag position is shifted by the injected offset function and then snapped to the
        // grid on the building plane; if it can't be mapped onto the plane, the event is ignored.
        Vector2 fingerPositionWithOffset = pointerPositionWithOffset(dragGestureRecognizer.Position, StuntsInput.FingerOffsetType.Unknown);

        if(!bridgeBuilder.GetGridAlignedPlanePosition(fingerPositionWithOffset, out gridAlignedPlanePosition))
        {            
            return;
        }

        // Early drag events only test the distance threshold; once it is passed isMoving stays
        // true and each later event moves the joint.
        if(!jointMovement.isMoving)
        {
            TryToStartMove(gridAlignedPlanePosition);
        }
        else
        {
            UpdateMove(gridAlignedPlanePosition);
        }
    }
    
    
    /// <summary>
    /// Any finger lift while a joint is held ends the selection; JointDeselected fires before the
    /// move is settled, so listeners still see the links of the move.
    /// </summary>
    private void OnFingerUp(int fingerIndex, Vector2 fingerPosition, float timeHeldDown)
    {
        if(!isInControl)
        {
            return;
        }

        if(JointDeselected != null)
        {
            JointDeselected(jointMovement);
        }

        if(!jointMovement.isMoving)
        {
            // There was a long press -> but lift finger before start moving
            jointMovement = null;
            return;
        }

        // This is the validity computed by the last UpdateMove.
        if(jointMovement.isValid)
        {
            FinalizeMove();
        }
        else
        {
            AbortMove();
        }
    }


    /// <summary>
    /// Selection uses where the long press started, not where the finger is now.
    /// </summary>
    private void TryToSelectJoint(BridgeController bridgeController)
    {
        BridgeJoint bridgeJoint;
        bool foundBridgeJoint = jointSelector.TryToSelectJoint(longPressGestureRecognizer.StartPosition, out bridgeJoint);

        if(!foundBridgeJoint)
        {
            return;
        }

        var links = bridgeJoint.GetLinks();

        // Snapshot of each link's track flag, type and endpoint positions before anything moves;
        // AddUndo uses it to describe the pre-move links.
        var originalLinks = new List<JointMovement.Link>(links.Count);

        foreach(var link in links)
        {
            originalLinks.Add(new JointMovement.Link(
                link.IsTrack, 
                link.LinkType,
                link.GetJoint(0).GetOriginalPos(), 
                link.GetJoint(1).GetOriginalPos()
            ));
        }

        // isMoving starts false, so a release before dragging far enough just drops the selection
        // without touching the bridge.
        jointMovement = new JointMovement
        {
            originalPosition = bridgeJoint.GetOriginalPos(),
            originalLinks = originalLinks,
            selectedJoint = bridgeJoint,
            links = links,
            isValid = true
        };

        if(JointSelected != null)
        {
            JointSelected(jointMovement);
        }
    }

    private void TryToStartMove(Vector2 gridAlignedPlanePosition)
    {
        // Building UI elements are destroyed on every drag event before the threshold test, even
        // while the joint hasn't moved yet.
        bridgeController.DestroyAllBuildingUIElements();

        var isDraggedFarEnough = IsDraggedFarEnough();

        if(!isDraggedFarEnough)
        {
            return;
        }

        jointMovement.isMoving = true;

        UpdateMove(gridAlignedPlanePosition);
    }
    
    /// <summary>
    /// The joint is moved first so the checks see the new geometry: the position must be
    /// acceptable, no link may have both ends on the same spot, and scoring must still allow the
    /// current building. Invalid positions are still applied; they are only undone when the finger
    /// lifts.
    /// </summary>
    private void UpdateMove(Vector2 gridAlignedPlanePosition)
    {
        MoveTo(gridAlignedPlanePosition);

        jointMovement.isValid =
            IsValidPosition(gridAlignedPlanePosition) &&
            !HasAnyLinkBecomeDegenerate() && 
            scoring.CanBuildCurrentBuildingUI();

        if(JointMoved != null)
        {
            JointMoved(jointMovement);
        }

        bridgeController.FireBridgeChangedEvent();
    }

    private void MoveTo(Vector2 gridAlignedPlanePosition)
    {
        // Moving the joint changes the geometry of all attached links, so their lengths are
        // refreshed right after.
        jointMovement.selectedJoint.SetOriginalPosition(gridAlignedPlanePosition);
        UpdateLinkLengths();
    }

    private void UpdateLinkLengths()
    {
        var links = jointMovement.links;

        for(int i = 0; i < links.Count; i++)
        {
            var link = links[i];
            link.UpdateLength();
        }
    }

    /// <summary>
    /// Example: dragging a joint onto the other end of one of its links gives that link two equal
    /// joint positions, and this returns true.
    /// </summary>
    private bool HasAnyLinkBecomeDegenerate()
    {
        var links = jointMovement.links;

        for(int i = 0; i < links.Count; i++)
        {
            var link = links[i];

            bool jointPositionsAreTheSame = BridgeController.AreJointPositionsTheSame(link.GetJoint(0).GetOriginalPos(), link.GetJoint(1).GetOriginalPos());

            if(jointPositionsAreTheSame)
            {
                return true;
            }
        }
        
        return false;
    }

    private bool IsValidPosition(Vector2 gridAlignedPlanePosition)
    {
        if(!bridgeController.CanAddLinkAtPosition(gridAlignedPlanePosition, false, jointMovement.selectedJoint))
        {
            return false;
        }


        if(!CanAttachLinksTo(gridAlignedPlanePosition))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rechecks each moved link as if it were added between its current joint positions, passing
    /// the link itself to CanAddLink. A null link or a link with a null joint fails the whole
    /// check.
    /// </summary>
    private bool CanAttachLinksTo(Vector2 gridAlignedPlanePosition)
    {
        int count = jointMovement.links.Count;

        for(int i = 0; i < count; i++)
        {
            var link = jointMovement.links[i];

            if(link == null)
            {
                if(!loggedNullLinkInCanAttach)
                {
                    Debug.LogWarning("CanAttachLinksTo: A link became null!");
                    loggedNullLinkInCanAttach = true;
                }

                return false;
            }

            BridgeLinkType linkType = link.LinkType;

            if(link.GetJoint(0) == null || link.GetJoint(1) == null)
            {
                if(!loggedNullJointInCanAttach)
                {
                    Debug.LogWarning("CanAttachLinksTo: A joint of a BridgeLink became null!");
                    loggedNullJointInCanAttach = true;
                }

                return false;
            }

            var canAddLink = bridgeController.CanAddLink(linkType, link.GetJointPosition(0), link.GetJointPosition(1), link);

            if(!canAddLink)
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Example: with a minimum of 0.5 cm and 160 dots per centimeter, the finger has to travel at
    /// least 80 pixels from the drag start.
    /// </summary>
    private bool IsDraggedFarEnough()
    {
        float distanceInPixels = Vector2.Distance(dragGestureRecognizer.StartPosition, dragGestureRecognizer.Position);
        float minimumDistanceInPixels = minimumDragDistanceInCentimeters * ScreenDimension.GetDotsPerCentimeter();

        if(distanceInPixels < minimumDistanceInPixels)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Restores the joint and its link lengths to the pre-drag position and sets isValid so that
	/// JointMoved listeners see a valid move; the move object is dropped before the bridge change
	/// event.
	/// </summary>
	private void AbortMove()
    {
		MoveTo(jointMovement.originalPosition);
		jointMovement.isValid = true;

		if(JointMoved != null)
        {
			JointMoved(jointMovement);
		}

        jointMovement = null;
        bridgeController.FireBridgeChangedEvent();
	}

	/// <summary>
	/// Order matters: links are rebuilt first, the undo group is then recorded from the rebuilt
	/// links, and only then do listeners get the new links through JointMoved.
	/// </summary>
	private void FinalizeMove()
    {
        jointMovement.selectedJoint = null;

        MergeJoints();
        AddUndo();

		if(JointMoved != null)
        {
			JointMoved(jointMovement);
		}

        jointMovement = null;
		bridgeController.FireBridgeChangedEvent();
	}

    /// <summary>
    /// Records each link's track flag, type and current end positions and removes it from the
    /// bridge, then adds each one back between the same positions. Links with a null joint are
    /// skipped and not re-added; the new links replace the contents of jointMovement.links.
    /// </summary>
    private void MergeJoints()
    {
        linksToAddCache.Clear();

        foreach(BridgeLink link in jointMovement.links)
        {
            var joint1 = link.GetJoint(0);
            var joint2 = link.GetJoint(1);

            if(joint1 == null || joint2 == null)
            {
                if(!loggedNullJointInMerge)
                {
                    Debug.LogWarning("MergeJoints: A joint of a BridgeLink became null!");
                    loggedNullJointInMerge = true;
                }
                
                continue;
            }

            var pos1 = joint1.GetOriginalPos();
            var pos2 = joint2.GetOriginalPos();

            linksToAddCache.Add(new JointMovement.Link(link.IsTrack, link.LinkType, pos1, pos2));

            bridgeController.RemoveLink(link, false);
        }

        jointMovement.links.Clear();

        foreach(var link in linksToAddCache)
        {
            // Track links are re-added in TrackOrBridge mode, all others as Road.
            BuildTrackMode trackMode = link.isTrack ? BuildTrackMode.TrackOrBridge : BuildTrackMode.Road;

            BridgeLink newLink = bridgeController.AddLink(link.bridgeLinkType, link.from, link.to, trackMode);

            jointMovement.links.Add(newLink);
        }
    }

    /// <summary>
    /// Adds an add-link step for each snapshot link at its pre-move endpoints and a remove-link
    /// step for each rebuilt link at its current endpoints, all inside one undo group.
    /// </summary>
    private void AddUndo()
    {
        bridgeController.StartUndoGroup();

        foreach(var link in jointMovement.originalLinks)
        {
            bridgeController.AddAddLinkUndoStep(link.from, link.to, link.bridgeLinkType, link.isTrack);
        }

        foreach(var link in jointMovement.links)
        {
            bridgeController.AddRemoveLinkUndoStep(link.GetJoint(0).GetOriginalPos(), link.GetJoint(1).GetOriginalPos(), link.IsTrack);
        }

        bridgeController.EndUndoGroup();
    }
}
