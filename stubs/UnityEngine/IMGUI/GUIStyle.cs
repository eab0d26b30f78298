// Stand-in for the Unity engine: IMGUI styles (hold their settings; nothing is measured or drawn).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}
}
