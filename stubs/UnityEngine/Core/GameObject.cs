// Stand-in for the Unity engine: game objects, their components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		/// <summary>Components in order; the transform is always the first.</summary>
		internal readonly List<Component> components = new List<Component>();

		internal Transform transformRef;
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;

		/// <summary>A prefab asset (see Host.MakePrefab): outside the scene, never active in hierarchy.</summary>
		internal bool isPrefabAsset;

		string tagValue = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (Type t in components)
			{
				if (t != typeof(Transform) && t != typeof(RectTransform))
				{
					AddComponent(t);
				}
			}
		}

		/// <summary>Creates an active root object with a plain or rect transform and no other component.</summary>
		internal GameObject(string name, bool rectTransform)
		{
			this.name = name;
			var t = rectTransform ? new RectTransform() : new Transform();
			t.gameObjectRef = this;
			components.Add(t);
			transformRef = t;
			Lifecycle.roots.Add(t);
		}

		public Transform transform
		{
			get { return transformRef; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformRef; !ReferenceEquals(t, null); t = t.parentRef)
				{
					GameObject go = t.gameObjectRef;
					if (!go.activeSelfValue || go.isPrefabAsset)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>Activates or deactivates; sends Awake/OnEnable or OnDisable to the subtree as its state changes.</summary>
		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}
			activeSelfValue = value;
			Lifecycle.Refresh(this);
		}

		public string tag
		{
			get { return tagValue; }
			set { tagValue = value ?? "Untagged"; }
		}

		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			return tagValue == tag;
		}

		// Static lookup (active objects only, as in Unity)

		/// <summary>Finds an active object by name, or by a path such as "Parent/Child" ("/Root/Child" starts at a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
			string[] parts = name.TrimStart('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in Lifecycle.AllGameObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[0] || (fromRoot && !ReferenceEquals(go.transformRef.parentRef, null)))
				{
					continue;
				}
				Transform found = rest.Length == 0 ? go.transformRef : go.transformRef.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var result = new List<GameObject>();
			foreach (GameObject go in Lifecycle.AllGameObjects())
			{
				if (go.activeInHierarchy && go.tagValue == tag)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}

		// Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds a component (and the ones its [RequireComponent] names); on an active object Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform) && !(transformRef is RectTransform))
			{
				return Lifecycle.ReplaceWithRectTransform(this);
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return transformRef;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
				{
					AddComponent(req.m_Type0);
				}
			}
			Component c = Lifecycle.CreateComponent(this, componentType);
			if (c is MonoBehaviour)
			{
				Lifecycle.RefreshBehaviour((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			var result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		/// <summary>First match on this object or its descendants, depth first; inactive objects only if asked.</summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			foreach (Component c in Lifecycle.ComponentsInChildren(this, includeInactive))
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var result = new List<Component>();
			foreach (Component c in Lifecycle.ComponentsInChildren(this, includeInactive))
			{
				if (type.IsInstanceOfType(c))
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}

		/// <summary>First match on this object or its ancestors, nearest first, on active objects only.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformRef; !ReferenceEquals(t, null); t = t.parentRef)
			{
				if (t.gameObjectRef.activeInHierarchy)
				{
					T c = t.gameObjectRef.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		// Messages

		public void SendMessage(string methodName)
		{
			Lifecycle.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Lifecycle.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object that declares it (base classes included).</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Lifecycle.SendMessage(this, methodName, value, true, options);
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

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}
	}
}
