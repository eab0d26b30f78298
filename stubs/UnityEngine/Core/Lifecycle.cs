// Stand-in for the Unity engine: the scene's object tree, script messages, activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		/// <summary>Root transforms in scene order (prefab assets included; they are never active).</summary>
		internal static readonly List<Transform> roots = new List<Transform>();

		class PendingDestroy
		{
			public Object target;
			public float time;
		}

		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		// Tree walking

		/// <summary>Every live game object, depth first in hierarchy order.</summary>
		internal static List<GameObject> AllGameObjects()
		{
			var result = new List<GameObject>();
			foreach (Transform root in roots.ToArray())
			{
				Collect(root, result);
			}
			return result;
		}

		/// <summary>The object and its descendants, depth first.</summary>
		internal static List<GameObject> Subtree(GameObject go)
		{
			var result = new List<GameObject>();
			Collect(go.transformRef, result);
			return result;
		}

		static void Collect(Transform t, List<GameObject> result)
		{
			if (t.gameObjectRef.isDestroyed)
			{
				return;
			}
			result.Add(t.gameObjectRef);
			foreach (Transform child in t.children)
			{
				Collect(child, result);
			}
		}

		internal static List<Component> ComponentsInChildren(GameObject go, bool includeInactive)
		{
			var result = new List<Component>();
			foreach (GameObject g in Subtree(go))
			{
				if (includeInactive || g.activeInHierarchy)
				{
					result.AddRange(g.components);
				}
			}
			return result;
		}

		/// <summary>Every MonoBehaviour in the scene, in hierarchy order.</summary>
		internal static List<MonoBehaviour> AllBehaviours()
		{
			var result = new List<MonoBehaviour>();
			foreach (GameObject go in AllGameObjects())
			{
				foreach (Component c in go.components)
				{
					var mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null))
					{
						result.Add(mb);
					}
				}
			}
			return result;
		}

		// Components

		/// <summary>Creates and attaches a component without sending any message.</summary>
		internal static Component CreateComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = go;
			go.components.Add(c);
			return c;
		}

		/// <summary>Swaps a plain transform for a RectTransform, keeping its local state, parent and children.</summary>
		internal static RectTransform ReplaceWithRectTransform(GameObject go)
		{
			Transform old = go.transformRef;
			var rt = new RectTransform();
			rt.gameObjectRef = go;
			rt.localPositionValue = old.localPositionValue;
			rt.localRotationValue = old.localRotationValue;
			rt.localScaleValue = old.localScaleValue;
			rt.parentRef = old.parentRef;
			List<Transform> siblings = ReferenceEquals(old.parentRef, null) ? roots : old.parentRef.children;
			siblings[siblings.IndexOf(old)] = rt;
			foreach (Transform child in old.children)
			{
				child.parentRef = rt;
				rt.children.Add(child);
			}
			old.children.Clear();
			go.components[0] = rt;
			go.transformRef = rt;
			old.isDestroyed = true;
			return rt;
		}

		// Messages

		/// <summary>
		/// Finds a message method by name on the type or its base types (down to MonoBehaviour or ScriptableObject),
		/// public or not. With wantArgument a one-parameter overload is preferred, otherwise a parameterless one.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, bool wantArgument)
		{
			var key = (type, name, wantArgument);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == (wantArgument ? 1 : 0))
					{
						found = m;
						break;
					}
					if (count <= 1)
					{
						other = m;
					}
				}
				found = found ?? other;
				if (found != null)
				{
					break;
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message if the target declares it; exceptions are logged. Returns whether it was found.</summary>
		internal static bool Send(Object target, string name)
		{
			return Send(target, name, null, false);
		}

		internal static bool Send(Object target, string name, object argument, bool hasArgument)
		{
			MethodInfo m = FindMethod(target.GetType(), name, hasArgument);
			if (m == null)
			{
				return false;
			}
			Invoke(target, m, argument);
			return true;
		}

		internal static void Invoke(Object target, MethodInfo m, object argument)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { argument ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object result = m.Invoke(target, args);
				var routine = result as IEnumerator;
				var mb = target as MonoBehaviour;
				if (routine != null && !ReferenceEquals(mb, null))
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
			}
		}

		/// <summary>SendMessage on every MonoBehaviour of an active object.</summary>
		internal static bool SendMessage(GameObject go, string name, object argument, bool hasArgument, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && !mb.isDestroyed)
					{
						received |= Send(mb, name, argument, hasArgument);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
			return received;
		}

		// Activation

		/// <summary>Brings every script of the subtree in line with its object's active state.</summary>
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (ReferenceEquals(mb, null))
					{
						continue;
					}
					if (!active)
					{
						Coroutines.StopAll(mb);
					}
					RefreshBehaviour(mb);
				}
			}
		}

		/// <summary>Awake when first active; OnEnable or OnDisable when "active and enabled" changed.</summary>
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (mb.isDestroyed || mb.isDestroying)
			{
				return;
			}
			GameObject go = mb.gameObjectRef;
			if (!mb.awoken && go.activeInHierarchy)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.isDestroyed || mb.isDestroying)
				{
					return;
				}
			}
			bool shouldBeEnabled = mb.awoken && mb.enabledValue && go.activeInHierarchy;
			if (shouldBeEnabled && !mb.enabledState)
			{
				mb.enabledState = true;
				Send(mb, "OnEnable");
			}
			else if (!shouldBeEnabled && mb.enabledState)
			{
				mb.enabledState = false;
				Send(mb, "OnDisable");
			}
		}

		// Destruction

		internal static void ScheduleDestroy(Object obj, float time)
		{
			pendingDestroys.Add(new PendingDestroy { target = obj, time = time });
		}

		/// <summary>
		/// Whether a script, its object or a parent of it is to be destroyed at the end of this frame: such a script
		/// gets no Start, as in the engine.
		/// </summary>
		internal static bool IsDestroyDue(MonoBehaviour mb)
		{
			foreach (PendingDestroy pending in pendingDestroys)
			{
				if (pending.time > Time.time)
				{
					continue;
				}
				if (ReferenceEquals(pending.target, mb))
				{
					return true;
				}
				for (Transform t = mb.transform; !ReferenceEquals(t, null); t = t.parent)
				{
					if (ReferenceEquals(pending.target, t.gameObject))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>Destroys what is due at the end of the frame, including what their OnDestroy destroys.</summary>
		internal static void ProcessPendingDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<PendingDestroy> due = pendingDestroys.FindAll(p => p.time <= Time.time);
				if (due.Count == 0)
				{
					return;
				}
				pendingDestroys.RemoveAll(p => p.time <= Time.time);
				foreach (PendingDestroy p in due)
				{
					DestroyNow(p.target);
				}
			}
		}

		internal static void ClearPendingDestroys()
		{
			pendingDestroys.Clear();
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj) || obj.isDestroying)
			{
				return;
			}
			if (obj is GameObject)
			{
				DestroyGameObject((GameObject)obj);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
			}
			else
			{
				obj.isDestroying = true;
				if (obj is ScriptableObject)
				{
					Send(obj, "OnDisable");
					Send(obj, "OnDestroy");
				}
				obj.isDestroyed = true;
			}
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = Subtree(root);
			foreach (GameObject go in all)
			{
				go.isDestroying = true;
				foreach (Component c in go.components)
				{
					c.isDestroying = true;
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null))
					{
						StopAndDisable(mb);
					}
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && mb.awoken && !mb.destroySent)
					{
						mb.destroySent = true;
						Send(mb, "OnDestroy");
					}
				}
			}
			Transform t = root.transformRef;
			if (ReferenceEquals(t.parentRef, null))
			{
				roots.Remove(t);
			}
			else
			{
				t.parentRef.children.Remove(t);
			}
			foreach (GameObject go in all)
			{
				go.isDestroyed = true;
				foreach (Component c in go.components)
				{
					c.isDestroyed = true;
				}
			}
		}

		/// <summary>A script being destroyed: its coroutines and invokes end, and an enabled one gets OnDisable.</summary>
		static void StopAndDisable(MonoBehaviour mb)
		{
			Coroutines.StopAll(mb);
			Invokes.Cancel(mb, null);
			if (mb.enabledState)
			{
				mb.enabledState = false;
				Send(mb, "OnDisable");
			}
		}

		static void DestroyComponent(Component c)
		{
			c.isDestroying = true;
			var mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				StopAndDisable(mb);
				if (mb.awoken && !mb.destroySent)
				{
					mb.destroySent = true;
					Send(mb, "OnDestroy");
				}
			}
			c.gameObjectRef.components.Remove(c);
			c.isDestroyed = true;
		}

		/// <summary>Destroys every root that is not kept across loads (or every root at all).</summary>
		internal static void DestroyRoots(bool includeKept)
		{
			foreach (Transform root in roots.ToArray())
			{
				GameObject go = root.gameObjectRef;
				if (includeKept || (!go.dontDestroyOnLoad && !go.isPrefabAsset))
				{
					DestroyNow(go);
				}
			}
		}
	}
}
