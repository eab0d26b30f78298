// Stand-in for the Unity engine: one hit of a UI raycast.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		private GameObject hitObject;

		public int depth;
		public int sortingOrder;

		public GameObject gameObject
		{
			get { return hitObject; }
			set { hitObject = value; }
		}
	}
}
