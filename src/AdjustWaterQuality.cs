using UnityEngine;
using UnityEngine.Rendering;
using BridgeConstructorModel;

/// <summary>
/// Awake reads and edits the WaterBase on this object, so the attribute keeps that component
/// present.
/// </summary>
[RequireComponent (typeof(WaterBase))]
[AddComponentMenu("Scripts/AdjustWaterQuality")]
public class AdjustWaterQuality : MonoBehaviour
{
    void Awake()
    {
        var wb = GetComponent<WaterBase>();

        // By default assume max quality.
        WaterQuality wq = WaterQuality.High;

        BridgeController.GraphicsQuality gQuality = BridgeController.GetGraphicsQuality();

        // In the editor the graphics setting is ignored and Fastest is used, so water is always
        // None there.
        if (Application.isEditor) { // Overwrites quality level for editor
            gQuality = BridgeController.GraphicsQuality.Fastest;
        }

        // A quality value without a case keeps the High default.
        switch(gQuality)
        {
            // Fastest always has no water.
            case BridgeController.GraphicsQuality.Fastest:
                wq = WaterQuality.None;
                break;

            // Fast has no water shader.
            case BridgeController.GraphicsQuality.Fast:
                wq = WaterQuality.None;
                break;

            // Good has medium quality.
            case BridgeController.GraphicsQuality.Good:
                wq = WaterQuality.Medium;
                break;

            // Fantastic has maximum quality.
            case BridgeController.GraphicsQuality.Fantastic:
                wq = WaterQuality.High;
                break;
        }

        // Edge blending is only enabled when some water quality level above None is chosen.
        if(wq <= WaterQuality.None)
        {
            wb.edgeBlend = false;
        }
        else
        {
            wb.edgeBlend = true;
        }
        
        wb.waterQuality = wq;

        //remove Gerstner water displacement script in Water Plane object
        var gers = GetComponent<GerstnerDisplace>();
        // The Gerstner component is removed at every quality level, matching the keyword switch
        // below.
        if(gers) Destroy(gers);

        //in any case, turn vertex displacement off
        Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
    }

    public bool IsLowPixelPerformanceDevice()
    {
        return false;
    }
}
