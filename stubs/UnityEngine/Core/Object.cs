// Stand-in for the Unity engine: object model, instantiation, destruction and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		static int nextInstanceId;

		int instanceId;
		string objectName = "";

		/// <summary>Set once the object was really destroyed (end of frame or DestroyImmediate).</summary>
		internal bool isDestroyed;

		/// <summary>Set while the destruction messages run, so that a second Destroy does nothing.</summary>
		internal bool isDestroying;

		public Object()
		{
			instanceId = ++nextInstanceId;
		}

		/// <summary>Gives an object made without running its constructor an id of its own.</summary>
		internal void AssignNewInstanceId()
		{
			instanceId = ++nextInstanceId;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			if (isDestroyed)
			{
				return "null";
			}
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			var o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Instantiation

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, position, rotation);
		}

		// Destruction

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object at the end of the first frame at least t seconds (scaled) from now.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Lifecycle.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Lifecycle.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root alive across Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (IsNull(go))
			{
				return;
			}
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// Lookup

		/// <summary>All live objects of the type on active game objects (components and game objects), in hierarchy order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (GameObject go in Lifecycle.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (!c.isDestroyed && type.IsInstanceOfType(c))
					{
						result.Add(c);
					}
				}
			}
			return result.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			var result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}
}
