// Stand-in for the Unity engine: sends events to the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			T result = data as T;
			if (result == null)
			{
				throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().ToString(), typeof(T)));
			}
			return result;
		}

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler
		{
			get { return (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IPointerExitHandler> pointerExitHandler
		{
			get { return (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IPointerDownHandler> pointerDownHandler
		{
			get { return (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IPointerUpHandler> pointerUpHandler
		{
			get { return (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IPointerClickHandler> pointerClickHandler
		{
			get { return (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag
		{
			get { return (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IBeginDragHandler> beginDragHandler
		{
			get { return (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IDragHandler> dragHandler
		{
			get { return (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IEndDragHandler> endDragHandler
		{
			get { return (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IDropHandler> dropHandler
		{
			get { return (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IScrollHandler> scrollHandler
		{
			get { return (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d)); }
		}

		public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler
		{
			get { return (h, d) => h.OnUpdateSelected(d); }
		}

		public static EventFunction<ISelectHandler> selectHandler
		{
			get { return (h, d) => h.OnSelect(d); }
		}

		public static EventFunction<IDeselectHandler> deselectHandler
		{
			get { return (h, d) => h.OnDeselect(d); }
		}

		public static EventFunction<ISubmitHandler> submitHandler
		{
			get { return (h, d) => h.OnSubmit(d); }
		}

		public static EventFunction<ICancelHandler> cancelHandler
		{
			get { return (h, d) => h.OnCancel(d); }
		}

		/// <summary>
		/// The components of target that implement T and are enabled (behaviours) in an active object.
		/// </summary>
		private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (target == null || !target.activeInHierarchy)
			{
				return handlers;
			}
			foreach (Component component in target.GetComponents<Component>())
			{
				if (!(component is T))
				{
					continue;
				}
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.enabled)
				{
					continue;
				}
				handlers.Add((T)(object)component);
			}
			return handlers;
		}

		/// <summary>
		/// Calls functor on every handler of target; true when there was one.
		/// </summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = GetHandlers<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		/// <summary>
		/// Executes on the first object from root upwards that has a handler; returns that object.
		/// </summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction))
				{
					return t.gameObject;
				}
			}
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return GetHandlers<T>(go).Count > 0;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (CanHandleEvent<T>(t.gameObject))
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
