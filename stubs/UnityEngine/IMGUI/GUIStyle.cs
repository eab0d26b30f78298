// Stand-in for the Unity engine: IMGUI styles (hold their settings; nothing is measured or drawn).
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal
		{
			get { return left + right; }
		}

		public int vertical
		{
			get { return top + bottom; }
		}
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;

		public GUIStyleState()
		{
		}

		internal GUIStyleState(GUIStyleState other)
		{
			background = other.background;
			textColor = other.textColor;
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState(other.normal);
			hover = new GUIStyleState(other.hover);
			active = new GUIStyleState(other.active);
			focused = new GUIStyleState(other.focused);
			onNormal = new GUIStyleState(other.onNormal);
			onHover = new GUIStyleState(other.onHover);
			onActive = new GUIStyleState(other.onActive);
			onFocused = new GUIStyleState(other.onFocused);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		/// <summary>
		/// A style named in the current skin, as IMGUI calls accept style names.
		/// </summary>
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}
	}
}
