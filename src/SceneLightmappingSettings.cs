/*
 * A plain component that stores a scene's lightmapping values as inspector fields, covering
 * ambient occlusion, bounces, final gather, atlas and sky light; nothing here applies them.
 */
using UnityEngine;

public class SceneLightmappingSettings: MonoBehaviour
{
    public float aoAmount;
    public float aoContrast;
    public float aoMaxDistance;
    public float bounceBoost;
    public float bounceIntensity;
	public int bounces;
    public float finalGatherContrastThreshold;
    public float finalGatherGradientThreshold;
    public int finalGatherInterpolationPoints;
	public int finalGatherRays;
    public float lastUsedResolution;
    public bool lockAtlas;
    public int padding;
    public Color skyLightColor;
    public float skyLightIntensity;
    public bool textureCompression;
}
