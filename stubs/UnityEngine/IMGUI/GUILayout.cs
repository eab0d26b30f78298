// Stand-in for the Unity engine: automatic-layout IMGUI (draws nothing; clicks come from the host).
namespace UnityEngine
{
	/// <summary>
	/// A layout request (a fixed width). Nothing is laid out, so it is only held.
	/// </summary>
	public sealed class GUILayoutOption
	{
		internal enum Type
		{
			FixedWidth
		}

		internal readonly Type type;
		internal readonly object value;

		internal GUILayoutOption(Type type, object value)
		{
			this.type = type;
			this.value = value;
		}
	}

	/// <summary>
	/// Same behaviour as GUI: buttons and toggles answer queued GUI.Click labels.
	/// </summary>
	public class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption(GUILayoutOption.Type.FixedWidth, width);
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(GUIContent content, params GUILayoutOption[] options)
		{
		}

		public static void Label(Texture image, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static void Box(GUIContent content, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text);
		}

		public static bool Button(GUIContent content, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(content.text);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text);
		}

		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(content.text);
		}

		public static bool RepeatButton(string text, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text);
		}

		public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text) ? !value : value;
		}

		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(content.text) ? !value : value;
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text) ? !value : value;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			return text;
		}

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void BeginArea(Rect screenRect, string text)
		{
		}

		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			func(id);
			return screenRect;
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options)
		{
			func(id);
			return screenRect;
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			func(id);
			return screenRect;
		}
	}
}
