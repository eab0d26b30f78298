// Stand-in for the Unity engine: the camera component of the legacy GUI elements.
namespace UnityEngine
{
	public sealed class GUILayer : Behaviour
	{
	}
}
