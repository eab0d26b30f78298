// Stand-in for the Unity engine: immediate-mode GUI (draws nothing; clicks come from the host).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Controls draw nothing. A button or toggle reacts once, at its next call, to a click the host
	/// queued with Click(label); text fields and sliders return their input unchanged; a window runs
	/// its function at once. The host can read the texts of the latest frame's layout boxes.
	/// </summary>
	public class GUI
	{
		public delegate void WindowFunction(int id);

		private static readonly HashSet<string> pendingClicks = new HashSet<string>();
		private static readonly List<string> shown = new List<string>();
		private static int shownFrame = -1;
		private static GUISkin currentSkin;
		private static GUISkin defaultSkin;
		private static Matrix4x4 currentMatrix = Matrix4x4.identity;

		public static Color color = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static string tooltip = string.Empty;

		/// <summary>
		/// Host-only: the next enabled button or toggle with this label (compared also with
		/// surrounding white space trimmed) reports a click.
		/// </summary>
		public static void Click(string label)
		{
			pendingClicks.Add(label);
		}

		/// <summary>
		/// Host.Reset: drops the queued clicks and the shown texts.
		/// </summary>
		internal static void ClearClicks()
		{
			pendingClicks.Clear();
			shown.Clear();
		}

		/// <summary>Host-only: the texts of the layout boxes drawn in the latest frame that drew any.</summary>
		public static string[] shownTexts
		{
			get { return shown.ToArray(); }
		}

		internal static void Show(string text)
		{
			if (shownFrame != Time.frameCount)
			{
				shown.Clear();
				shownFrame = Time.frameCount;
			}
			shown.Add(text);
		}

		/// <summary>
		/// Consumes a queued click for label; disabled controls leave it queued.
		/// </summary>
		internal static bool ConsumeClick(string label)
		{
			if (!enabled || label == null)
			{
				return false;
			}
			if (pendingClicks.Remove(label) || pendingClicks.Remove(label.Trim()))
			{
				changed = true;
				return true;
			}
			return false;
		}

		public static GUISkin skin
		{
			get
			{
				if (currentSkin != null)
				{
					return currentSkin;
				}
				if (defaultSkin == null)
				{
					defaultSkin = new GUISkin();
				}
				return defaultSkin;
			}
			set { currentSkin = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return currentMatrix; }
			set { currentMatrix = value; }
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, GUIContent content)
		{
		}

		public static void Label(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Box(Rect position, GUIContent content)
		{
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return ConsumeClick(text);
		}

		public static bool Button(Rect position, GUIContent content)
		{
			return ConsumeClick(content.text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return ConsumeClick(text);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return ConsumeClick(content.text);
		}

		public static bool RepeatButton(Rect position, string text)
		{
			return ConsumeClick(text);
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			return ConsumeClick(text);
		}

		/// <summary>
		/// A queued click on the label flips the value.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			return ConsumeClick(text) ? !value : value;
		}

		public static bool Toggle(Rect position, bool value, GUIContent content)
		{
			return ConsumeClick(content.text) ? !value : value;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return ConsumeClick(text) ? !value : value;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return text;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return value;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			func(id);
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			func(id);
			return clientRect;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}
}
