// Stand-in for the Unity engine: the UnityEngine.Rendering namespace, which src imports without using a type of it;
// this one type, empty, makes the namespace exist.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
	}
}
