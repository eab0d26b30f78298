// Stand-in for the Unity engine: IMGUI content (text, image, tooltip).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIContent
	{
		public static GUIContent none = new GUIContent(string.Empty);

		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private Texture m_Image;
		[SerializeField]
		private string m_Tooltip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text) : this(text, null, string.Empty)
		{
		}

		public GUIContent(Texture image) : this(string.Empty, image, string.Empty)
		{
		}

		public GUIContent(string text, Texture image) : this(text, image, string.Empty)
		{
		}

		public GUIContent(string text, string tooltip) : this(text, null, tooltip)
		{
		}

		public GUIContent(Texture image, string tooltip) : this(string.Empty, image, tooltip)
		{
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip)
		{
		}

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		public Texture image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		public string tooltip
		{
			get { return m_Tooltip; }
			set { m_Tooltip = value; }
		}
	}
}
