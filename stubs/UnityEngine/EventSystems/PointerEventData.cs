// Stand-in for the Unity engine: pointer (mouse or touch) event data.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public RaycastResult pointerPressRaycast;
		public Vector2 position;
		public Vector2 scrollDelta;
		public InputButton button;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Camera pressEventCamera
		{
			get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; }
		}
	}
}
