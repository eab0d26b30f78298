// Stand-in for the Unity engine: automatic-layout IMGUI (draws nothing; clicks come from the host).
namespace UnityEngine
{
	/// <summary>
	/// A layout request; nothing is laid out here.
	/// </summary>
	public sealed class GUILayoutOption
	{
	}

	/// <summary>
	/// Same behaviour as GUI: buttons and toggles answer queued GUI.Click labels.
	/// </summary>
	public class GUILayout
	{
		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.ConsumeClick(text) ? !value : value;
		}

		public static void FlexibleSpace()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}
	}
}
