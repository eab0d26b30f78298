// Stand-in for the Unity engine: data passed to event handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}

		public virtual void Reset()
		{
		}
	}
}
