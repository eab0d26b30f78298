// Stand-in for the Unity engine: input state, set by the host program.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Alpha0 = 48,
		T = 116,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse2 = 325
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	/// <summary>
	/// Keys, mouse buttons and axes as the host set them; there are no touches. A Down or Up flag is true during the frame after
	/// the host changed the state. As in the engine's default input settings, the arrow keys give the Horizontal and Vertical
	/// axes (without their smoothing).
	/// </summary>
	public static class Input
	{
		/// <summary>Held keys ("key:Escape") and mouse buttons ("mouse:0"), with the changes for the next frame and this one.</summary>
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> pendingDown = new HashSet<string>();
		static readonly HashSet<string> pendingUp = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly HashSet<string> up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		// Host setters

		public static void SetKey(KeyCode key, bool pressed)
		{
			Set(KeyName(key), pressed);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		static void Set(string id, bool pressed)
		{
			if (pressed && held.Add(id))
			{
				pendingDown.Add(id);
			}
			else if (!pressed && held.Remove(id))
			{
				pendingUp.Add(id);
			}
		}

		static string KeyName(KeyCode key)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2)
			{
				return "mouse:" + (key - KeyCode.Mouse0);
			}
			return "key:" + key;
		}

		/// <summary>Unity's key names: "a", "1", "escape", "space", "up", "left ctrl", ...</summary>
		static string KeyName(string name)
		{
			string n = name.ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
			{
				return KeyName((KeyCode)n[0]);
			}
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
			{
				return KeyName(KeyCode.Alpha0 + (n[0] - '0'));
			}
			switch (n)
			{
				case "up": return KeyName(KeyCode.UpArrow);
				case "down": return KeyName(KeyCode.DownArrow);
				case "left": return KeyName(KeyCode.LeftArrow);
				case "right": return KeyName(KeyCode.RightArrow);
				case "enter": return KeyName(KeyCode.Return);
				case "left ctrl": return KeyName(KeyCode.LeftControl);
				case "right ctrl": return KeyName(KeyCode.RightControl);
				case "left shift": return KeyName(KeyCode.LeftShift);
				case "right shift": return KeyName(KeyCode.RightShift);
				case "left alt": return KeyName(KeyCode.LeftAlt);
				case "right alt": return KeyName(KeyCode.RightAlt);
			}
			KeyCode key;
			if (Enum.TryParse(n.Replace(" ", ""), true, out key))
			{
				return KeyName(key);
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// Frame bookkeeping (Host)

		internal static void BeginFrame()
		{
			down.UnionWith(pendingDown);
			up.UnionWith(pendingUp);
			pendingDown.Clear();
			pendingUp.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			pendingDown.Clear();
			pendingUp.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// Queries

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(KeyName(key));
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(KeyName(key));
		}

		public static bool GetKeyDown(string name)
		{
			return down.Contains(KeyName(name));
		}

		/// <summary>The arrow keys' value for Horizontal and Vertical; otherwise the value the host set, 0 for an axis it never set.</summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			}
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetMouseButton(int button)
		{
			return held.Contains("mouse:" + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return up.Contains("mouse:" + button);
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}
	}
}
