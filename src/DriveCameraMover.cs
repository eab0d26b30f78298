/*
 * Camera mover for driving: it follows the VisualCenter found under the first spawned vehicle's
 * parent, leads it by a look-ahead offset that swings toward the direction of travel, pulls back
 * further as the vehicle speeds up and yaws the camera with its horizontal speed. Vehicle velocity
 * is smoothed into two values on each update, which feed the yaw and the extra zoom. Scroll
 * requests are ignored, so only zoom input changes this view; leaving Drive or LevelFinish for
 * Build drops the vehicle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TordeRel;

public class DriveCameraMover : CameraMover
{
    public float maxDynamicCameraYaw;
    private float yawLerpXVelocity;
    private float zoomLerpVelocity;
    private float staticZoomFactor;
    private float lerpVelocityFactor;

    private LevelStateMachine levelStateMachine;
    protected Vehicles vehicles;

    public float lookAhead = 3;
    private Transform focus;
    private Vector2 lookAheadPlaneSpaceOffset;
    private Vector3 lookAheadPlaneSpaceOffsetDirection;
    private Vehicle vehicle;
    private Rigidbody vehicleRigidbody;
    public float maxYawVehicleSpeed = 30f;
    public float maxDynamicZoom = 30f;
    public float maxZoomVehicleSpeed = 30f;
    public float dynamicZoomThreshold = 30f;
    public float defaultZoom = 25f;
    private Vector3 modifiedVehicleVelocity;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(out levelStateMachine),
            this.GetService(out vehicles)
        );

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, ClearVehicle));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, ClearVehicle));
    }

    protected override float GetInitialStaticPlaneSpaceZoom()
    {
        return defaultZoom;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(ClearVehicle);
        }
    }

    protected override void OnEnableEx()
    {
        vehicles.VehiclesSpawned += OnVehiclesSpawned;
    }

    protected override void OnDisableEx()
    {
        vehicles.VehiclesSpawned -= OnVehiclesSpawned;
    }

    private void ClearVehicle()
    {
        vehicle = null;
    }

    /// <summary>
    /// Resets the smoothing and points the look-ahead along plane +x for each spawn. Only element 0
    /// is followed, and an empty list throws. Without a VisualCenter under the vehicle's parent,
    /// focus stays null and SetCamera leaves the camera alone.
    /// </summary>
    private void OnVehiclesSpawned(List<Vehicle> vehicles)
    {
        focus = null;
        lookAheadPlaneSpaceOffsetDirection = Vector3.right;
        lookAheadPlaneSpaceOffset = lookAheadPlaneSpaceOffsetDirection * lookAhead;
        yawLerpXVelocity = 0;
        zoomLerpVelocity = 0;
        vehicle = vehicles[0];
        vehicleRigidbody = vehicle.rigidbody;
        VisualCenter visualCenter = vehicle.transform.parent.GetComponentInChildren<VisualCenter>();
        if (visualCenter != null)
        {
            focus = visualCenter.transform;
        }
    }

    /// <summary>
    /// Maps smoothed x velocity running from maxYawVehicleSpeed down to its negative onto yaw
    /// running from -maxDynamicCameraYaw up to +maxDynamicCameraYaw: with 30 and 10, a velocity of
    /// 15 gives 0.25 and a yaw of -5. A zero speed limit gives the full yaw.
    /// </summary>
    private float GetDynamicYawAngle()
    {
        if (vehicleRigidbody != null)
        {
            if (maxYawVehicleSpeed == 0)
            {
                return maxDynamicCameraYaw;
            }
            else
            {
                return Mathf.Lerp(-maxDynamicCameraYaw, maxDynamicCameraYaw, Mathf.InverseLerp(maxYawVehicleSpeed, -maxYawVehicleSpeed, yawLerpXVelocity));
            }
        }
        return 0;
    }

    private float GetDynamicZoom(float staticZoom)
    {
        if (vehicleRigidbody != null)
        {
            // Speed 0 to maxZoomVehicleSpeed gives 0 to full extra zoom. The extra zoom shrinks to 0
            // as the static zoom reaches the threshold.
            lerpVelocityFactor = Mathf.InverseLerp(0f, maxZoomVehicleSpeed, Mathf.Abs(zoomLerpVelocity));
            staticZoomFactor = Mathf.InverseLerp(0, dynamicZoomThreshold, staticZoom);
            // With a smoothed speed of 15 out of 30, a static zoom of 25 against a threshold of 30
            // and a maximum of 30, the extra zoom is 30 * (1 - 0.833) * 0.5, about 2.5.
            return Mathf.Lerp(0f, Mathf.Lerp(maxDynamicZoom, 0f, staticZoomFactor), lerpVelocityFactor);
        }
        return 0;
    }

    protected override void UpdateCamera()
    {
        UpdateLookAheadInDriveMode();
        SetCamera();
    }

    protected override void Scroll(Vector2 delta)
    {
        // Do Nothing
    }

    private void UpdateLookAheadInDriveMode()
    {
        if (levelStateMachine.state == LevelState.Drive && vehicle != null)
        {
            // Each call moves the smoothed values a fixedDeltaTime fraction of the way toward the
            // current velocity, for example 2% at 0.02; zoom smoothing uses three quarters of that
            // rate.
            yawLerpXVelocity = Mathf.Lerp(yawLerpXVelocity, vehicle.centerOfMassVelocity.x, Time.fixedDeltaTime);
            zoomLerpVelocity = Mathf.Lerp(zoomLerpVelocity, vehicle.centerOfMassVelocity.magnitude, Time.fixedDeltaTime * 0.75f);

            // Above a squared speed of 10, about 3.16, the look-ahead eases toward the velocity
            // with x negated and y scaled by 0.75; slower vehicles ease it back toward +x.
            if (vehicle.centerOfMassVelocity.sqrMagnitude > 10f)
            {
                modifiedVehicleVelocity = vehicle.centerOfMassVelocity;
                modifiedVehicleVelocity.x *= -1f;
                modifiedVehicleVelocity.y *= 0.75f;
                lookAheadPlaneSpaceOffsetDirection = Vector3.Lerp(lookAheadPlaneSpaceOffsetDirection, modifiedVehicleVelocity.normalized, Time.fixedDeltaTime);
            }
            else
            {
                lookAheadPlaneSpaceOffsetDirection = Vector3.Lerp(lookAheadPlaneSpaceOffsetDirection, Vector3.right, Time.fixedDeltaTime);
            }
            // Assigning the Vector3 to a Vector2 drops z.
            lookAheadPlaneSpaceOffset = lookAheadPlaneSpaceOffsetDirection * lookAhead;
            Debug.DrawLine(vehicle.transform.position, vehicle.transform.position + new Vector3(-lookAheadPlaneSpaceOffsetDirection.x, lookAheadPlaneSpaceOffsetDirection.y, 0) * 10);
        }
    }

    private void SetCamera()
    {
        if (focus != null)
        {
            Vector3 cameraTargetPosition = BridgeController.CoordWorld(PlaneFocusPosition());
            float calculatedZoom = staticPlaneSpaceZoom + GetDynamicZoom(staticPlaneSpaceZoom);
            // The camera backs away from the focus along its original forward by twice the total
            // zoom.
            cameraTargetPosition -= viewCamera.originalForward * calculatedZoom * 2;
            // A NaN target leaves the position unchanged, but the rotation is still reset and then
            // yawed about the camera's local up axis.
            if (!float.IsNaN(cameraTargetPosition.x))
            {
                this.viewCamera.transform.position = cameraTargetPosition;
            }
            this.viewCamera.transform.rotation = viewCamera.originalRotation;
            this.viewCamera.transform.Rotate(Vector3.up, GetDynamicYawAngle());
        }
    }

    private Vector2 PlaneFocusPosition()
    {
        return GetVehiclePlanePosition() + lookAheadPlaneSpaceOffset;
    }

    /// <summary>
    /// True when clamping leaves the position unchanged, meaning it lies within the effective
    /// region.
    /// </summary>
    private bool IsInsideCameraRegion(Vector2 planePosition)
    {
        return planePosition == ClampToCameraRegion(planePosition);
    }

    private static void DrawLine(Vector2 planePosition1, Vector2 planePosition2, Color color)
    {
        Debug.DrawLine(BridgeController.CoordWorld(planePosition1), BridgeController.CoordWorld(planePosition2), color);
        DebugHelper.DrawX(BridgeController.CoordWorld(planePosition2), 1f, color);
    }

    private Vector2 GetVehiclePlanePosition()
    {
        return BridgeController.CoordPlane(focus.position);
    }

    /// <summary>
    /// The base class adds this offset to the inertial position before checking that position
    /// against the region.
    /// </summary>
    protected override Vector2 GetAdditionalCameraOffset()
    {
        if (focus != null)
        {
            Vector2 planeFocusPosition = GetVehiclePlanePosition();
            return planeFocusPosition + lookAheadPlaneSpaceOffset;
        }
        else
        {
            return Vector2.zero;
        }
    }
}
