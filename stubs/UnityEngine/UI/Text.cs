// Stand-in for the Unity engine: UI text (holds its string and settings, draws nothing).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private Font m_Font;
		[SerializeField]
		private int m_FontSize = 14;
		[SerializeField]
		private FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField]
		private TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField]
		private bool m_RichText = true;
		[SerializeField]
		private bool m_BestFit;
		[SerializeField]
		private float m_LineSpacing = 1.0f;
		[SerializeField]
		private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		[SerializeField]
		private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

		/// <summary>
		/// Null is stored as the empty string, as in Unity.
		/// </summary>
		public virtual string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_Text != newText)
				{
					m_Text = newText;
					SetVerticesDirty();
					SetLayoutDirty();
				}
			}
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public FontStyle fontStyle
		{
			get { return m_FontStyle; }
			set { m_FontStyle = value; }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; }
		}

		public bool supportRichText
		{
			get { return m_RichText; }
			set { m_RichText = value; }
		}

		public bool resizeTextForBestFit
		{
			get { return m_BestFit; }
			set { m_BestFit = value; }
		}

		public float lineSpacing
		{
			get { return m_LineSpacing; }
			set { m_LineSpacing = value; }
		}

		public HorizontalWrapMode horizontalOverflow
		{
			get { return m_HorizontalOverflow; }
			set { m_HorizontalOverflow = value; }
		}

		public VerticalWrapMode verticalOverflow
		{
			get { return m_VerticalOverflow; }
			set { m_VerticalOverflow = value; }
		}
	}
}
