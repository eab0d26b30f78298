using UnityEngine;
using UnityEngine.UI;
using TordeRel;
using System;

// Attach this script as a component to the GameObject GameRoot.
// The Screenshooter uses multiple cameras to take screenshots at multiple resolutions.

public class Screenshooter : InitializationBehaviour
{
    #region
    /// <summary>
    /// One target size for a screenshot, set in the inspector.
    /// </summary>
    [Serializable]
    public class Resolution
    {
        public int width, height;
    }
    #endregion

    Camera[] cameras;
    CanvasScaler[] canvasScalers;
    CameraMover[] cameraMovers;
    AttachSkyToMainCam attachSkyToMainCam;

    [SerializeField]
    Resolution[] resolutions;

    [SerializeField]
    string directory = "Screenshots";

    [SerializeField]
    string prefix = "Screenshot";

    [SerializeField]
    bool shoot;


    [SerializeField]
    bool pauseAfterShot = false;

    bool isShooting;
}
