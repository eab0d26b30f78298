// Stand-in for the Unity engine: IMGUI utility state and point conversions.
namespace UnityEngine
{
	public class GUIUtility
	{
		public static int hotControl;
		public static int keyboardControl;

		/// <summary>
		/// GUI points are screen points under GUI.matrix (there is no clipping group offset).
		/// </summary>
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			Vector3 screen = GUI.matrix.MultiplyPoint3x4(new Vector3(guiPoint.x, guiPoint.y, 0.0f));
			return new Vector2(screen.x, screen.y);
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			Vector3 gui = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(screenPoint.x, screenPoint.y, 0.0f));
			return new Vector2(gui.x, gui.y);
		}
	}
}
