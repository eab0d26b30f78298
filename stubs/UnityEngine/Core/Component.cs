// Stand-in for the Unity engine: components, behaviours and scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject
		{
			get { return gameObjectRef; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(gameObjectRef, null) ? null : gameObjectRef.transformRef; }
		}

		/// <summary>A component shares its game object's name.</summary>
		public override string name
		{
			get { return ReferenceEquals(gameObjectRef, null) ? base.name : gameObjectRef.name; }
			set
			{
				if (ReferenceEquals(gameObjectRef, null))
				{
					base.name = value;
				}
				else
				{
					gameObjectRef.name = value;
				}
			}
		}

		public bool CompareTag(string tag)
		{
			return gameObjectRef.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return gameObjectRef.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObjectRef.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectRef.GetComponentInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectRef.GetComponentsInChildren<T>(false);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObjectRef.GetComponentsInChildren(type, false);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectRef.GetComponentInParent<T>();
		}

		// Unity 4 shortcut properties

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		/// <summary>Enabling or disabling an awake script on an active object sends OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				if (this is MonoBehaviour && !ReferenceEquals(gameObjectRef, null))
				{
					Lifecycle.RefreshBehaviour((MonoBehaviour)this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && !ReferenceEquals(gameObjectRef, null) && gameObjectRef.activeInHierarchy; }
		}
	}

	/// <summary>
	/// Base of scripts. Messages (Awake, Start, Update, ...) are found by name on the script's type and its base types.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enabledState;
		internal bool started;
		internal bool destroySent;

		/// <summary>Starts a coroutine; its first step runs at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (ReferenceEquals(gameObjectRef, null) || !gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
			{
				Coroutines.Stop(routine);
			}
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		/// <summary>Calls the named method after time seconds (scaled time).</summary>
		public void Invoke(string methodName, float time)
		{
			Invokes.Add(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invokes.Add(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Invokes.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Invokes.Cancel(this, methodName);
		}
	}
}
