// Stand-in for the Unity engine: scriptable objects, text assets and the Resources folder.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>A data asset; CreateInstance sends Awake and OnEnable like Unity.</summary>
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var instance = (ScriptableObject)Activator.CreateInstance(type, true);
			Lifecycle.Send(instance, "Awake");
			Lifecycle.Send(instance, "OnEnable");
			return instance;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}

	/// <summary>Text or binary data; the host creates it from a string or bytes.</summary>
	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		public TextAsset(byte[] bytes)
		{
			data = bytes ?? new byte[0];
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>Assets the host registered under a path (without extension), as in a Resources folder.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Host: registers an asset under a path such as "Levels/Level1".</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>Every asset of the type in the folder at path or below it.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
			var result = new List<T>();
			foreach (KeyValuePair<string, Object> pair in assets)
			{
				if ((prefix.Length == 0 || pair.Key.StartsWith(prefix, StringComparison.Ordinal)) && pair.Value is T)
				{
					result.Add((T)pair.Value);
				}
			}
			return result.ToArray();
		}
	}
}
