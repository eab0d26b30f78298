// Stand-in for the Unity engine: data passed to event handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		private readonly EventSystem eventSystem;
		private bool isUsed;

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public virtual bool used
		{
			get { return isUsed; }
		}

		public virtual void Reset()
		{
			isUsed = false;
		}

		public virtual void Use()
		{
			isUsed = true;
		}

		public GameObject selectedObject
		{
			get { return eventSystem != null ? eventSystem.currentSelectedGameObject : null; }
			set
			{
				if (eventSystem != null)
				{
					eventSystem.SetSelectedGameObject(value, this);
				}
			}
		}
	}
}
