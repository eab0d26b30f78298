// Stand-in for the Unity engine: the UnityEngine.Rendering namespace (imported by src; no type of it is used yet).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}
