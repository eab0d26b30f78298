// Stand-in for the Unity engine: the text anchor enum.
namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleCenter = 4
	}
}
