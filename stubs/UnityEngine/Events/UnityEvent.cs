// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Holds runtime listeners, which are not serialized, so a copied object starts with none, and persistent calls.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> listeners;

		private List<Delegate> Listeners
		{
			get
			{
				if (listeners == null)
				{
					listeners = new List<Delegate>();
				}
				return listeners;
			}
		}

		protected void AddDelegate(Delegate call)
		{
			Listeners.Add(call);
		}

		/// <summary>
		/// Removes every registration of an equal delegate (same method and target), as Unity does.
		/// </summary>
		protected void RemoveDelegate(Delegate call)
		{
			Listeners.RemoveAll(d => d.Equals(call));
		}

		/// <summary>
		/// A snapshot, so that listeners may add or remove listeners while the event runs.
		/// </summary>
		protected Delegate[] GetDelegates()
		{
			return Listeners.ToArray();
		}

		/// <summary>
		/// Calls wired as a scene file wires them: a method of a target object, given a fixed argument or, without
		/// one, the event's own arguments. They are copied with the object, and a copy calls the copied target.
		/// </summary>
		private List<PersistentCall> persistentCalls = new List<PersistentCall>();

		[Serializable]
		private class PersistentCall
		{
			public Object target;
			public string methodName;
			public Object argument;
		}

		/// <summary>For the host's part, which builds the scenes: wires a call as the scene file would.</summary>
		public void AddPersistentListener(Object target, string methodName, Object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		protected void InvokePersistent(params object[] arguments)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				call.target.GetType().GetMethod(call.methodName).Invoke(call.target, call.argument != null ? new object[] { call.argument } : arguments);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveDelegate(call);
		}

		public void Invoke()
		{
			InvokePersistent();
			foreach (Delegate call in GetDelegates())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (Delegate call in GetDelegates())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
