/*
 * Copies fog and ambient light between this component and Unity's global RenderSettings: Apply
 * writes them out, and SaveCurrent reads the current values back in.
 */
using UnityEngine;

public class SceneRenderSettings : MonoBehaviour
{
    public Color ambientLight;
    public bool fog;
	
    public void Apply()
    {
        RenderSettings.fog = fog;
        RenderSettings.ambientLight = ambientLight;
    }

    public void SaveCurrent()
    {
       	fog = RenderSettings.fog;
	    ambientLight = RenderSettings.ambientLight;
		Debug.Log("Render Settings were saved to environment prefab...");
    }
}
