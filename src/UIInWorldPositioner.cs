/*
 * Keeps a GUI object positioned over a world point. Each frame it projects the target into screen
 * space with the world camera, then back into the GUI camera's world space. Nothing moves until
 * SetCameras has supplied both cameras.
 */
using UnityEngine;

public class UIInWorldPositioner : MonoBehaviour
{
    private Camera guiCamera;
    private Camera worldCamera;
    private Vector3 targetWorldPosition;
    private Vector3 targetScreenPosition;

    public void SetCameras(Camera guiCamera, Camera worldCamera)
    {
        this.guiCamera = guiCamera;
        this.worldCamera = worldCamera;
    }

    public void SetTargetWorldPosition(Vector3 pos)
    {
        this.targetWorldPosition = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if(guiCamera != null && worldCamera != null) {
            targetScreenPosition = RectTransformUtility.WorldToScreenPoint(worldCamera, targetWorldPosition);
            // The Vector2 screen point widens to a Vector3 with z set to 0, so the result lies at
            // zero depth from the GUI camera.
            transform.position = guiCamera.ScreenToWorldPoint(targetScreenPosition);
        }
    }
}
