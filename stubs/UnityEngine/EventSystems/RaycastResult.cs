// Stand-in for the Unity engine: one hit of a UI raycast.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		private GameObject hitObject;

		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;

		public GameObject gameObject
		{
			get { return hitObject; }
			set { hitObject = value; }
		}

		public void Clear()
		{
			this = default(RaycastResult);
		}
	}

	/// <summary>
	/// Base of the raycasters; the stand-in has none that hit anything.
	/// </summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract Camera eventCamera { get; }
	}
}
