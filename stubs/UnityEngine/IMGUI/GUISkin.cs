// Stand-in for the Unity engine: a set of IMGUI styles (none is read, so it holds none).
namespace UnityEngine
{
	public sealed class GUISkin : ScriptableObject
	{
	}
}
