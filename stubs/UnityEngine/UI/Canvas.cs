// Stand-in for the Unity engine: UI canvas, canvas group (hold state only) and canvas renderer.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1.0f;
		public bool interactable = true;
	}

	public sealed class CanvasRenderer : Component
	{
	}
}
