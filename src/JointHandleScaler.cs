/*
 * Scales a joint handle with camera zoom, from zoomedInScale at the near end of the zoom range to
 * zoomedOutScale at the far end. The scale is recomputed on each service change once both camera
 * services are present.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class JointHandleScaler : InitializationBehaviour
{
    private ViewCamera viewCamera;
    private CameraMovement cameraMovement;

    private Vector3 originalScale;
    private Transform cachedTransform;

    [SerializeField]
    [Tooltip("Scale to use if zoomed in, camera is close.")]
    private float zoomedInScale = 1.0f;
    [SerializeField]
    [Tooltip("Scale to use if zoomed out, camera is far away.")]
    private float zoomedOutScale = 2.5f;

    protected override IEnumerable AwakeEx()
    {
        cachedTransform = transform;
        // Captured once before any scaling, so repeated updates do not build on each other.
        originalScale = cachedTransform.localScale;
        return WaitAll(
            base.AwakeEx(),
            GetService(out viewCamera),
            GetService(out cameraMovement)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (cameraMovement == null || viewCamera == null)
            return;

        Vector2 zoomRange = cameraMovement.planeSpaceZoomRange;
        float lerpFactor = Mathf.Clamp01(Mathf.InverseLerp(zoomRange.x, zoomRange.y, viewCamera.planeSpaceZoom));
        float scaleDiff = zoomedOutScale - zoomedInScale;
        // With a zoom range of (5, 25) and a zoom of 15, the blend factor is 0.5, so the scale is
        // 1 times the original plus 0.75 on each axis. The difference is added evenly on all axes,
        // not multiplied by the original scale.
        cachedTransform.localScale = zoomedInScale * originalScale + lerpFactor * scaleDiff * Vector3.one;
    }
}
