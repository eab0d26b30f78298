/*
 * Gathers camera input from touch gestures, the mouse wheel, keyboard axes and the mouse resting
 * at a screen edge, turns it into plane-space scroll and zoom deltas, and forwards them to
 * whichever camera mover is active. AwakeEx waits for its services, registers level-state
 * transitions that swap the active mover among the build, drive and replay movers, and copies the
 * shared zoom range, region offsets and deceleration into all three. Two-finger drags only
 * accumulate a pixel offset; Update consumes it once per frame together with keyboard and border
 * scrolling, scales the total by the current world-per-pixel factor and sends one scroll if it is
 * non-zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TordeRel;
using OldFingerGestures;

public class CameraMovement : InitializationBehaviour
{
    public float pinchZoomFactor = 0.05f;
    public float scrollWheelZoomFactor = 1.5f;

    private BridgeController bridgeController;
    private JointMover jointMover;
    private FingerGesturesInputMask inputMask;
    private LevelStateMachine levelStateMachine;
    private ViewCamera viewCamera;
    private BuildCameraMover buildCameraMover;
    private DriveCameraMover driveCameraMover;
    private ReplayCameraMover replayCameraMover;
    private FrameRate frameRate;
    private Vehicles vehicles;
    private Checkpoints checkpoints;

    private Vector2 planeSpaceOffset = Vector2.zero;
    private Vector2 dragInputPanOffset = Vector2.zero;
    /// <summary>
    /// True from the first two-finger drag move until the next finger lifts; it makes each pan call
    /// BeginDrag and EndDrag exactly once.
    /// </summary>
    private bool isPanning;

    public float keyboardZoomSpeed = 1f;  // Set in editor

    private ICameraMover _activeCameraMover;
    /// <summary>
    /// The setter disables the old mover before enabling the new one, so movers switched through
    /// this property never run their LateUpdate together. Assigning the current mover again
    /// disables and re-enables it, leaving it enabled.
    /// </summary>
    private ICameraMover activeCameraMover
    {
        get { return _activeCameraMover; }
        set
        {
            if (activeCameraMover != null)
            {
                activeCameraMover.isEnabled = false;
            }
            _activeCameraMover = value;
            if (activeCameraMover != null)
            {
                activeCameraMover.isEnabled = true;
            }
        }
    }

    [SerializeField]
    protected float minimalPlaneSpaceZoom = 7;
    [SerializeField]
    protected float maximalPlaneSpaceZoom = 60;
    /// <summary>
    /// x holds the minimum zoom and y the maximum.
    /// </summary>
    public Vector2 planeSpaceZoomRange { get { return new Vector2(this.minimalPlaneSpaceZoom, this.maximalPlaneSpaceZoom); } }


    [Tooltip("Added to the derived left boundary of the camera region.")]
    [SerializeField]
    private float leftRegionOffset = 10;
    [SerializeField]
    [Tooltip("Added to the derived right boundary of the camera region.")]
    private float rightRegionOffset = 5;
    [Tooltip("Limits camera movement to the region.")]
    [SerializeField]
    private bool limitCameraMovement = true;
    [Range(0f, 1f)]
    [Tooltip("Higher means faster deceleration")]
    [SerializeField]
    private float decelerationRate = 0.85f;

	public float MouseBorderScrollingAcceleration = 1f;
	public float MaxScrollingSpeed = 1f;
	protected Vector2 _CurrentMouseBorderScrolling = new Vector2();

    public float keyboardScrollingSpeed = 1f;  // set in Editor
    public float exponentialScrollFactor = 1f;
    public float constantScrollFactor = 1f;

    public float exponentialZoomFactor = 1f;
    public float constantZoomFactor = 1f;

    public float zoomStep = 6f;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(out bridgeController),
            this.GetService(out jointMover),
            this.GetService(out inputMask),
            this.GetService(out levelStateMachine),
            this.GetService(out buildCameraMover),
            this.GetService(out driveCameraMover),
            this.GetService(out replayCameraMover),
            this.GetService(out viewCamera),
            this.GetService(out frameRate),
            this.GetService(out vehicles),
            this.GetService(out checkpoints)
        );

        // Each listed entry into Build, Drive or Replay selects the matching mover, and
        // LevelFinish to LevelFinishReplay reuses the replay mover; Drive to Drive reselects the
        // drive mover, which zeroes its inertia.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartBuild, LevelState.Build, SetBuildCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, SetBuildCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, SetBuildCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Build, SetBuildCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, SetDriveCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, SetDriveCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, SetDriveCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, SetDriveCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, SetDriveCameraMover));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartReplay, LevelState.Replay, SetReplayCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Replay, SetReplayCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Replay, SetReplayCameraMover));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.LevelFinishReplay, SetReplayCameraMover));

        // Whatever zoom range, offsets, deceleration and region the movers held is overwritten
        // here from this component's serialized values.
        SetupCameraMover(buildCameraMover);
        SetupCameraMover(driveCameraMover);
        SetupCameraMover(replayCameraMover);
    }

    /// <summary>
    /// The offsets are added to each x edge rather than widening the region symmetrically: with the
    /// defaults, a derived x range of 0 to 100 becomes 10 to 105. UpdateCameraRegion then derives
    /// the zoom-dependent effective region from it.
    /// </summary>
    private void SetupCameraMover(CameraMover cameraMover)
    {
        cameraMover.minimalPlaneSpaceZoom = minimalPlaneSpaceZoom;
        cameraMover.maximalPlaneSpaceZoom = maximalPlaneSpaceZoom;
        cameraMover.leftRegionOffset = leftRegionOffset;
        cameraMover.rightRegionOffset = rightRegionOffset;
        cameraMover.limitCameraMovement = limitCameraMovement;
        cameraMover.decelerationRate = decelerationRate;
        Rect predefinedCameraRegion = GetCameraRegion();
        predefinedCameraRegion.xMin += leftRegionOffset;
        predefinedCameraRegion.xMax += rightRegionOffset;
        cameraMover.predefinedCameraRegion = predefinedCameraRegion;
        cameraMover.UpdateCameraRegion();
    }

    protected override void OnDestroyEx()
    {
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(SetBuildCameraMover);
            levelStateMachine.Remove(SetDriveCameraMover);
            levelStateMachine.Remove(SetReplayCameraMover);
        }
        base.OnDestroyEx();
    }

    /// <summary>
    /// Horizontal extent spans the vehicle start, every checkpoint and every grounded bridge joint;
    /// vertical extent spans the LevelTop and LevelBottom scene objects, which must both exist or
    /// the transform access fails. The vehicle start keeps xValues from ever being empty, so Max
    /// and Min cannot throw.
    /// </summary>
    private Rect GetCameraRegion()
    {
        GameObject levelTop = GameObject.Find("LevelTop");
        GameObject levelBottom = GameObject.Find("LevelBottom");

        IEnumerable<float> checkpointPositionsX = checkpoints.GetCheckpoints().Select(ch => ch.transform.position.x);
        IEnumerable<float> groundedJointsX = from j in FindObjectsOfType(typeof(BridgeJoint)).Cast<BridgeJoint>() where j.Grounded select j.transform.position.x;

        float[] xValues = (new float[] { vehicles.vehicleStartPosition.x }).Concat(checkpointPositionsX).Concat(groundedJointsX).ToArray();
        float xMax = xValues.Max();
        float xMin = xValues.Min();

        IEnumerable<float> yValues = (new GameObject[] { levelTop, levelBottom }).Select(x => x.transform.position.y);
        float yMin = yValues.Min();
        float yMax = yValues.Max();

        // World xMax is passed for the left-bottom corner and world xMin for the right-top corner,
        // so the rectangle's plane-space xMin comes from the largest world x.
        Vector2 leftBottom = BridgeController.CoordPlane(new Vector3(xMax, yMin, 0));
        Vector2 rightTop = BridgeController.CoordPlane(new Vector3(xMin, yMax, 0));

        return new Rect() { xMax = rightTop.x, xMin = leftBottom.x, yMin = leftBottom.y, yMax = rightTop.y };
    }
    
    /// <summary>
    /// Any finger touching down zeroes the active mover's coasting velocity.
    /// </summary>
    public void OnPress()
    {
        activeCameraMover.StopInertialMovement();
    }
    
    public void DragBegan()
    {
        activeCameraMover.BeginDrag();
    }
    
    public void DragEnded()
    {
        activeCameraMover.EndDrag();
    }

    protected override void OnEnableEx()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
        FingerGestures.OnFingerUp += OnFingerUp;
        FingerGestures.OnTwoFingerDragMove += OnTwoFingerDragMoved;
        FingerGestures.OnPinchMove += OnPinchMoved;
    }

    protected override void OnDisableEx()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
        FingerGestures.OnFingerUp -= OnFingerUp;
        FingerGestures.OnTwoFingerDragMove -= OnTwoFingerDragMoved;
        FingerGestures.OnPinchMove -= OnPinchMoved;
    }

    private void OnFingerDown(int fingerIndex, Vector2 position)
    {
        OnPress();
    }

    /// <summary>
    /// A pan ends when a finger lifts; the camera then coasts.
    /// </summary>
    private void OnFingerUp(int fingerIndex, Vector2 position, float timeHeldDown)
    {
        if (isPanning)
        {
            isPanning = false;
            DragEnded();
        }
    }

    /// <summary>
    /// Pinch zoom is skipped when either finger is over GUI, on platforms with a mouse where the
    /// wheel zooms instead, and while an element is being placed. A positive delta becomes a
    /// negative zoomOut, so it zooms in.
    /// </summary>
    private void OnPinchMoved(Vector2 finger0Position, Vector2 finger1Position, float delta)
    {
        if(inputMask != null)
        {
            if ( inputMask.IsPointerBlockedByGui(finger0Position) || inputMask.IsPointerBlockedByGui(finger1Position) ) {
                return;
            }        
        }


        if ( UnityExtensions.IsPlatformWithMouse() ) {
            return;
        }    

        if (!bridgeController.isPlacingElement)
        {
            ZoomCamera(-delta * pinchZoomFactor);
        }
    }

    /// <summary>
    /// Unlike pinch, the wheel still zooms during placement on devices without touch input; only
    /// touch devices suppress it then. A positive wheel delta zooms in.
    /// </summary>
    private void OnMouseWheelScroll(float delta)
    {
        if (!bridgeController.isPlacingElement || !DeviceInput.IsPlatformWithTouchInput())
        {
            ZoomCamera(-delta * scrollWheelZoomFactor);
        }
    }

    /// <summary>
    /// The first move of a drag starts the mover's drag tracking; later moves only add to the pan
    /// offset. Drags over GUI or while a joint is being moved are ignored without starting a pan.
    /// </summary>
    private void OnTwoFingerDragMoved(Vector2 position, Vector2 delta)
    {
        if ( inputMask != null )
        {
            if ( inputMask.IsPointerBlockedByGui( position ) ) {
                return;
            }        
        }
        
        if (jointMover.isInControl)
        {
            return;
        }

        if (!isPanning)
        {
            isPanning = true;
            DragBegan();
        }
        PanCamera(delta);
    }
    
    /// <summary>
    /// Offsets from all calls within a frame add up until Update consumes and resets them; the
    /// delta is subtracted, so the camera moves opposite to the drag.
    /// </summary>
    public void PanCamera(Vector2 delta)
    {
        dragInputPanOffset -= delta;
    }

	/// <summary>
	/// The trigger band is 1% of the smaller screen dimension plus 8 pixels beyond the screen edge;
	/// on 1920x1080 that is 10.8 pixels. While the pointer stays in a band, speed on that axis
	/// grows by MouseBorderScrollingAcceleration per second, and leaving every band resets it at
	/// once. Right and top are tested after left and bottom, so they win where bands overlap.
	/// </summary>
	private void _UpdateMouseBorderScrolling()
	{
		float TriggerRatio = 0.01f;
		float TriggerExtendOutside = 8f;
	    float BorderTriggerSize = Mathf.Min(Screen.width * TriggerRatio, Screen.height*TriggerRatio);
		Vector2 NewMouseBorderScrolling = new Vector2(0,0);
        if( Input.mousePosition.x < BorderTriggerSize && Input.mousePosition.x > (-TriggerExtendOutside) ) {
			NewMouseBorderScrolling.x = -1f;
		}
        if( Input.mousePosition.y < BorderTriggerSize && Input.mousePosition.y > (-TriggerExtendOutside) ) {
			NewMouseBorderScrolling.y = -1f;
		}
        if( Input.mousePosition.x >= Screen.width - BorderTriggerSize
            && Input.mousePosition.x < Screen.width + TriggerExtendOutside ) {
			NewMouseBorderScrolling.x = 1f;
		}
        if( Input.mousePosition.y >= Screen.height - BorderTriggerSize
            && Input.mousePosition.y < Screen.height + TriggerExtendOutside ) {
			NewMouseBorderScrolling.y = 1f;
		}
		if( NewMouseBorderScrolling.SqrMagnitude() == 0f ) {
			// mouse left border
			_CurrentMouseBorderScrolling = new Vector2( 0, 0 );
		}
		else {
			_CurrentMouseBorderScrolling += NewMouseBorderScrolling * (Time.deltaTime * MouseBorderScrollingAcceleration);
		}
		// Caps the combined speed so corners do not scroll faster: (1, 1) with a cap of 1 becomes
		// about (0.707, 0.707).
		if( _CurrentMouseBorderScrolling.magnitude > MaxScrollingSpeed ) {
			_CurrentMouseBorderScrolling *= MaxScrollingSpeed / _CurrentMouseBorderScrolling.magnitude;
		}
	}
	
	private Vector2 _GetMouseBorderScrollingValue()
	{
		return _CurrentMouseBorderScrolling;
	}
    
    /// <summary>
    /// Zeroing the outgoing mover's velocity keeps it from resuming a leftover coast when it is
    /// selected again.
    /// </summary>
    private void SetBuildCameraMover()
    {
        if (activeCameraMover != null)
        {
            activeCameraMover.StopInertialMovement();
        }
        activeCameraMover = buildCameraMover;
    }

    private void SetDriveCameraMover()
    {
        if (activeCameraMover != null)
        {
            activeCameraMover.StopInertialMovement();
        }
        activeCameraMover = driveCameraMover;
    }

    private void SetReplayCameraMover()
    {
        if (activeCameraMover != null)
        {
            activeCameraMover.StopInertialMovement();
        }
        activeCameraMover = replayCameraMover;
    }

    /// <summary>
    /// Callers pass plane-space deltas; the mover clamps them to its region when limiting is on.
    /// </summary>
    public void ScrollCamera(Vector2 deltaPosition)
    {
        activeCameraMover.ScrollCamera(deltaPosition);
        frameRate.RequestHighFPSNextFrame();
    }

    public void ZoomIn()
    {
        ZoomCamera(-zoomStep);
    }

    public void ZoomOut()
    {
        ZoomCamera(zoomStep);
    }

    /// <summary>
    /// Positive values zoom out. The step grows with the current zoom through the world-per-pixel
    /// factor: with a 60 degree field of view, zoom 25 and a 1000-pixel screen the factor is about
    /// 0.0289, so ZoomOut with both factors at 1 gives 6 * 1.0289, about 6.17. A zero request never
    /// reaches the mover.
    /// </summary>
    public void ZoomCamera(float zoomOut)
    {
        if (zoomOut != 0f)
        {
            float screenToWorldFactor = GetScreenToWorldFactor(viewCamera.planeSpaceZoom);
            float zoomDelta = zoomOut * (constantZoomFactor + screenToWorldFactor * exponentialZoomFactor);
            activeCameraMover.Zoom(zoomDelta);
        }
    }

    void Update()
    {
        // The high frame rate requested by the last frame's movement is applied now; a drive keeps it throughout.
        frameRate.AdjustTargetFPS(Time.deltaTime, levelStateMachine.state == LevelState.Drive, false);
        // Wheel axis values between -0.1 and 0.1 are ignored.
        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if (scrollWheel > 0.1f || scrollWheel < -0.1f)
        {
            OnMouseWheelScroll(scrollWheel);
        }
        Vector2 deltaPosition = Vector2.zero;

        // The Zoom axis is negated, so its positive direction zooms in, and scaled by frame time
        // so holding a key zooms at a steady rate.
        float zoomDelta = -Input.GetAxis("Zoom") * keyboardZoomSpeed * Time.deltaTime;
        
        if (zoomDelta != 0)
        {
            ZoomCamera(zoomDelta);
        }

        // Keyboard and border scrolling go through both scroll factors below, while the drag
        // offset is in pixels and only gets the world-per-pixel factor.
        deltaPosition += new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * keyboardScrollingSpeed * Time.deltaTime;

		_UpdateMouseBorderScrolling();
        // Border scrolling state updates every frame but only moves the camera where there is no
        // touch input.
        if (!DeviceInput.IsPlatformWithTouchInput())
        {
            deltaPosition += _GetMouseBorderScrollingValue() * Time.deltaTime;
        }

        float screenToWorldFactor = GetScreenToWorldFactor(viewCamera.planeSpaceZoom);
        deltaPosition *= constantScrollFactor + exponentialScrollFactor * screenToWorldFactor;
        deltaPosition += dragInputPanOffset * screenToWorldFactor;  // translate screen space to world space
        // Clearing after use applies each dragged pixel exactly once.
        dragInputPanOffset = Vector2.zero;
        // A zero delta is skipped to avoid a scroll call and a high-frame-rate request
        // every frame.
        if (deltaPosition != Vector2.zero)
        {
            ScrollCamera(deltaPosition);
        }
    }

    /// <summary>
    /// Returns world units per screen pixel at the given distance: the vertical extent of the view
    /// frustum there divided by the screen height.
    /// </summary>
    private float GetScreenToWorldFactor(float cameraDistance)
    {
        float frustumHeight = 2.0f * Mathf.Tan(viewCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * cameraDistance;
        return frustumHeight / Screen.height;
    }

}
