using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Instantiation, destruction and interface-aware component searches for GameObjects.
	/// </summary>
	public static class GameObjectHelper
	{
		/// <summary>
		/// Clones original under parent. The clone stays inactive until parent, local position,
		/// rotation, scale and name are applied, so its Awake already sees its place in the
		/// hierarchy; it is then activated as active says. Unset arguments keep the original's
		/// local values and the clone's default name.
		/// </summary>
		public static GameObject Instantiate(this GameObject original, Transform parent = null, Vector3? position = null,
			Quaternion? rotation = null, Vector3? scale = null, string name = null,
			InstiantiateActive active = InstiantiateActive.AsOriginal)
		{
			bool wasActive = original.activeSelf;
			if (wasActive)
				original.SetActive(false);
			var instance = (GameObject)Object.Instantiate(original);
			if (wasActive)
				original.SetActive(true);

			var instanceTransform = instance.transform;
			if (parent != null)
				instanceTransform.SetParent(parent, false);
			if (position.HasValue)
				instanceTransform.localPosition = position.Value;
			if (rotation.HasValue)
				instanceTransform.localRotation = rotation.Value;
			if (scale.HasValue)
				instanceTransform.localScale = scale.Value;
			if (name != null)
				instance.name = name;

			if (active == InstiantiateActive.AlwaysActivate || active == InstiantiateActive.AsOriginal && wasActive)
				instance.SetActive(true);

			return instance;
		}

		/// <summary>
		/// Deactivates the object at once and destroys it at the end of the frame. Null is ignored.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			if (gameObject == null)
				return;

			gameObject.SetActive(false);
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// Name for a GameObject created at run time to hold instances, e.g. "[ReplayInstances]".
		/// </summary>
		public static string GetInstanceName(string name)
		{
			return "[" + name + "]";
		}

		/// <summary>
		/// Components of root and its descendants that are of type T (classes or interfaces).
		/// </summary>
		public static IEnumerable<T> FindComponentsRecursive<T>(GameObject root, bool includeInactive)
		{
			return root.GetComponentsInChildren<Component>(includeInactive).OfType<T>();
		}

		/// <summary>
		/// Components on this GameObject that are of type T (classes or interfaces).
		/// </summary>
		public static IEnumerable<T> FindComponents<T>(this GameObject gameObject)
		{
			return gameObject.GetComponents<Component>().OfType<T>();
		}

		/// <summary>
		/// First component on this GameObject of type T, or null.
		/// </summary>
		public static T FindFirstComponent<T>(this GameObject gameObject)
		{
			return gameObject.FindComponents<T>().FirstOrDefault();
		}
	}
}
