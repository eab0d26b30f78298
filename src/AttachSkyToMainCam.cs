/*
 * Parents this object to the main camera at the given offset with no local rotation, and stretches
 * its width by the camera's aspect ratio.
 */
using UnityEngine;

public class AttachSkyToMainCam : MonoBehaviour
{
    private Camera mainCam;
    private float originalXScale;

    public Vector3 offset = new Vector3(0, 0, 315);
    
    void Start()
    {
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").camera;
        originalXScale = transform.localScale.x;

        UpdateAspect();

        transform.SetParent(mainCam.transform);
        
        transform.localPosition = offset;
        transform.localRotation = Quaternion.identity;
    }
    
    public void UpdateAspect()
    {
        Vector3 localScale = transform.localScale;

        // Scales from the width cached in Start, so repeated calls don't compound; e.g. width 2 at
        // aspect 1.5 gives 3.
        localScale.x = originalXScale * mainCam.aspect;

        transform.localScale = localScale;
    }
}
