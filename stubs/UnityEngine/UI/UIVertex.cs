// Stand-in for the Unity engine: a vertex of UI geometry.
namespace UnityEngine
{
	public struct UIVertex
	{
	}
}
