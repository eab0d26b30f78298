// Stand-in for the Unity engine: scriptable objects and text assets.
using System;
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
}
