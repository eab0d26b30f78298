/*
 * Build-mode camera that starts from the current plane target and zoom, pans by dragging the
 * inertial movement, and each update places the camera at the original rotation, backed off from
 * the target along its original forward.
 */
using System.Collections;
using UnityEngine;

public class BuildCameraMover : CameraMover
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        inertialMovement.position = viewCamera.GetTargetOnPlaneInPlaneSpace();
    }

    protected override float GetInitialStaticPlaneSpaceZoom()
    {
        return viewCamera.planeSpaceZoom;
    }

    protected override void Scroll(Vector2 delta)
    {
        inertialMovement.Drag(delta);
    }

    protected override void UpdateCamera()
    {
        inertialMovement.UpdatePosition();
        viewCamera.transform.rotation = viewCamera.originalRotation;
        // The distance back is twice the zoom; for example, a zoom of 10 puts the camera 20 units
        // from the plane point.
        viewCamera.transform.position = BridgeController.CoordWorld(inertialMovement.position) - viewCamera.originalForward * staticPlaneSpaceZoom * 2.0f;
    }

    protected override Vector2 GetAdditionalCameraOffset()
    {
        return Vector2.zero;
    }
}
