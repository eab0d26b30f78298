// Stand-in for the Unity engine: UI canvas, canvas group (hold state only) and canvas renderer.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public float planeDistance = 100.0f;
		public float scaleFactor = 1.0f;

		/// <summary>
		/// The whole screen; the stand-in draws nothing.
		/// </summary>
		public Rect pixelRect
		{
			get { return new Rect(0.0f, 0.0f, Screen.width, Screen.height); }
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1.0f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public sealed class CanvasRenderer : Component
	{
	}
}
