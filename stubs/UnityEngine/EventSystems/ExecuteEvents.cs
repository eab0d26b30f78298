// Stand-in for the Unity engine: sends events to the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<ISelectHandler> selectHandler
		{
			get { return (h, d) => h.OnSelect(d); }
		}

		public static EventFunction<IDeselectHandler> deselectHandler
		{
			get { return (h, d) => h.OnDeselect(d); }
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
	}
}
