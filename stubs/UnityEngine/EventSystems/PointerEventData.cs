// Stand-in for the Unity engine: pointer (mouse or touch) event data.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
