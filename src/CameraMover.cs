/*
 * Base for the camera movers: it keeps a static zoom, an inertial movement and a camera region,
 * and turns scroll and zoom requests arriving through ICameraMover into calls to the subclass's
 * Scroll and UpdateCamera. Each LateUpdate, but only while the mover is flagged enabled and the
 * component is enabled, it lets the subclass place the camera, recomputes the region for the
 * current zoom and, when limiting is on, clamps the target, the inertia and the camera distance to
 * it.
 */
using System.Collections;
using UnityEngine;
using TordeRel;
using System;

public abstract class CameraMover : InitializationBehaviour, ICameraMover
{
    /// <summary>
    /// Zoom at which the effective region equals the predefined one; smaller zooms enlarge it,
    /// larger ones shrink it.
    /// </summary>
    private const float zoomShiftForRegionCalculation = 25f;

    private bool isEnabled;
    protected ViewCamera viewCamera;
    protected float staticPlaneSpaceZoom;
    protected float dynamicPlaneSpaceZoom;
    [NonSerialized]
    public Rect predefinedCameraRegion;
    private Rect effectiveCameraRegion;
    [NonSerialized]
    public float minimalPlaneSpaceZoom;
    [NonSerialized]
    public float maximalPlaneSpaceZoom = 60;
    [NonSerialized]
    public float leftRegionOffset = 10;
    [NonSerialized]
    public float rightRegionOffset = 5;
    [NonSerialized]
    public bool limitCameraMovement = true;

    protected InertialMovement inertialMovement = new InertialMovement();

    bool ICameraMover.isEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    /// <summary>
    /// The resulting target is clamped rather than the delta: target x 95, region max 100 and delta
    /// 10 yield a passed delta of 5. A target already outside the region gets a delta that pulls it
    /// back in.
    /// </summary>
    void ICameraMover.ScrollCamera(Vector2 delta)
    {
        if (limitCameraMovement)
        {
            Vector2 oldTarget = viewCamera.GetTargetOnPlaneInPlaneSpace();
            Vector2 newTarget = oldTarget + delta;
            Vector2 clampedNewTarget = ClampToCameraRegion(newTarget);
            Vector2 clampedDelta = clampedNewTarget - oldTarget;
            Scroll(clampedDelta);
        }
        else
        {
            Scroll(delta);
        }
    }

    /// <summary>
    /// Clamping applies only when limiting is on; camera and region are refreshed right away
    /// instead of waiting for LateUpdate.
    /// </summary>
    void ICameraMover.Zoom(float deltaZoomOut)
    {
        staticPlaneSpaceZoom += deltaZoomOut;
        if (limitCameraMovement)
        {
            staticPlaneSpaceZoom = ClampZoom(staticPlaneSpaceZoom);
        }
        UpdateCamera();
        UpdateCameraRegion();
    }

    void ICameraMover.StopInertialMovement()
    {
        inertialMovement.velocity = Vector2.zero;
    }

    void ICameraMover.BeginDrag()
    {
        inertialMovement.BeginDrag();
    }

    void ICameraMover.EndDrag()
    {
        inertialMovement.EndDrag();
    }

    public float decelerationRate
    {
        set { inertialMovement.decelerationRate = value; }
    }
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            this.GetService(out viewCamera)
        );
        staticPlaneSpaceZoom = GetInitialStaticPlaneSpaceZoom();
    }

    protected abstract Vector2 GetAdditionalCameraOffset();
    protected abstract float GetInitialStaticPlaneSpaceZoom();
    protected abstract void UpdateCamera();
    protected abstract void Scroll(Vector2 delta);

    private void LateUpdate()
    {
        if (!isEnabled || !base.enabled) { return; }

        UpdateCamera();
        UpdateCameraRegion();
        if (limitCameraMovement)
        {
            LimitCameraToRegion();
        }
    }

    /// <summary>
    /// Halving, clamping to the zoom range and doubling keeps the camera distance between twice the
    /// minimum and twice the maximum zoom, 14 to 120 with the defaults 7 and 60; the camera is then
    /// placed back along its original forward from the clamped target.
    /// </summary>
    private void LimitCameraToRegion()
    {
        LimitInertialPositionToRegion();

        viewCamera.SetTargetOnPlaneInPlaneSpaceWithoutChangingZoom(ClampToCameraRegion(viewCamera.GetTargetOnPlaneInPlaneSpace()));

        Vector3 targetWorld = viewCamera.GetTargetOnPlaneInWorldSpace();
        float distance = (targetWorld - viewCamera.position).magnitude;
        float halfDistance = distance / 2;
        halfDistance = ClampZoom(halfDistance);
        distance = halfDistance * 2;
        viewCamera.position = targetWorld - viewCamera.originalForward * distance;
    }

    /// <summary>
    /// Only velocity changes here: an axis whose offset inertial position falls outside the region
    /// stops coasting, while the other axis keeps moving.
    /// </summary>
    private void LimitInertialPositionToRegion()
    {
        Vector2 additionalCameraOffset = GetAdditionalCameraOffset();
        Vector2 oldPosition = inertialMovement.position;
        Vector2 newPosition = oldPosition + additionalCameraOffset;
        Vector2 clampedNewPosition = ClampToCameraRegion(newPosition);
        if (!Mathf.Approximately(newPosition.x, clampedNewPosition.x))
        {
            inertialMovement.velocity.x = 0;
        }
        if (!Mathf.Approximately(newPosition.y, clampedNewPosition.y))
        {
            inertialMovement.velocity.y = 0;
        }
    }

    /// <summary>
    /// Tan of half the field of view is the visible half-height per unit distance. Each side of the
    /// predefined region moves inward by that half-extent times the zoom beyond 25, or outward
    /// below 25. With x 0 to 100, 60 degrees and 16:9, zoom 35 gives about 10.3 to 89.7; at zoom 75
    /// the edges would cross, so both collapse onto the center x of 50.
    /// </summary>
    public void UpdateCameraRegion()
    {
        effectiveCameraRegion = predefinedCameraRegion;

        float orthogonalHeight = Mathf.Tan(viewCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float orthogonalWidth = orthogonalHeight * viewCamera.pixelRect.width / viewCamera.pixelRect.height;

        float cameraDistanceShiftFromTOL = (viewCamera.planeSpaceZoom - zoomShiftForRegionCalculation);

        float xMin = effectiveCameraRegion.xMin;
        float xMax = effectiveCameraRegion.xMax;
        float yMin = effectiveCameraRegion.yMin;
        float yMax = effectiveCameraRegion.yMax;

        xMin += cameraDistanceShiftFromTOL * orthogonalWidth;
        xMax -= cameraDistanceShiftFromTOL * orthogonalWidth;

        yMin += cameraDistanceShiftFromTOL * orthogonalHeight;
        yMax -= cameraDistanceShiftFromTOL * orthogonalHeight;

        effectiveCameraRegion.xMin = Mathf.Min(predefinedCameraRegion.center.x, xMin);
        effectiveCameraRegion.xMax = Mathf.Max(predefinedCameraRegion.center.x, xMax);
        effectiveCameraRegion.yMin = Mathf.Min(predefinedCameraRegion.center.y, yMin);
        effectiveCameraRegion.yMax = Mathf.Max(predefinedCameraRegion.center.y, yMax);
    }

    protected Vector2 ClampToCameraRegion(Vector2 planePosition)
    {
        planePosition.x = Mathf.Clamp(
            planePosition.x,
            effectiveCameraRegion.xMin,
            effectiveCameraRegion.xMax
        );
        planePosition.y = Mathf.Clamp(
            planePosition.y,
            effectiveCameraRegion.yMin,
            effectiveCameraRegion.yMax
        );
        return planePosition;
    }

    private float ClampZoom(float zoom)
    {
        return Mathf.Clamp(zoom, minimalPlaneSpaceZoom, maximalPlaneSpaceZoom);
    }
}
