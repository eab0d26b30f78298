// Stand-in for the Unity engine: a set of IMGUI styles.
using System;

namespace UnityEngine
{
	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = Named("box");
		public GUIStyle label = Named("label");
		public GUIStyle textField = Named("textfield");
		public GUIStyle textArea = Named("textarea");
		public GUIStyle button = Named("button");
		public GUIStyle toggle = Named("toggle");
		public GUIStyle window = Named("window");
		public GUIStyle horizontalSlider = Named("horizontalslider");
		public GUIStyle horizontalSliderThumb = Named("horizontalsliderthumb");
		public GUIStyle verticalSlider = Named("verticalslider");
		public GUIStyle verticalSliderThumb = Named("verticalsliderthumb");
		public GUIStyle horizontalScrollbar = Named("horizontalscrollbar");
		public GUIStyle verticalScrollbar = Named("verticalscrollbar");
		public GUIStyle scrollView = Named("scrollview");
		public GUIStyle[] customStyles = new GUIStyle[0];

		private static GUIStyle Named(string name)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			return style;
		}

		private GUIStyle[] BuiltInStyles
		{
			get
			{
				return new[] { box, label, textField, textArea, button, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar, scrollView };
			}
		}

		/// <summary>
		/// The built-in or custom style with this name (ignoring case), or null.
		/// </summary>
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle style in BuiltInStyles)
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return style;
				}
			}
			foreach (GUIStyle style in customStyles)
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return style;
				}
			}
			return null;
		}

		/// <summary>
		/// Like FindStyle, but logs a warning and returns an empty style when the name is unknown.
		/// </summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style == null)
			{
				Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
				return GUIStyle.none;
			}
			return style;
		}
	}
}
