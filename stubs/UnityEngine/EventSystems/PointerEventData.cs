// Stand-in for the Unity engine: pointer (mouse or touch) event data.
using System.Collections.Generic;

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

		public GameObject pointerEnter;
		public GameObject lastPress;
		public GameObject rawPointerPress;
		public GameObject pointerDrag;
		public RaycastResult pointerCurrentRaycast;
		public RaycastResult pointerPressRaycast;
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick;
		public int pointerId;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public float clickTime;
		public int clickCount;
		public Vector2 scrollDelta;
		public bool useDragThreshold = true;
		public bool dragging;
		public InputButton button;

		private GameObject press;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>
		/// Setting a new press remembers the previous one in lastPress.
		/// </summary>
		public GameObject pointerPress
		{
			get { return press; }
			set
			{
				if (press != value)
				{
					lastPress = press;
					press = value;
				}
			}
		}

		public Camera enterEventCamera
		{
			get { return pointerCurrentRaycast.module != null ? pointerCurrentRaycast.module.eventCamera : null; }
		}

		public Camera pressEventCamera
		{
			get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; }
		}

		public bool IsPointerMoving()
		{
			return delta.sqrMagnitude > 0.0f;
		}

		public bool IsScrolling()
		{
			return scrollDelta.sqrMagnitude > 0.0f;
		}
	}
}
