// Stand-in for the Unity engine: UI image (holds its sprite, draws nothing).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
		}

		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Type m_Type = Type.Simple;
		[SerializeField]
		private bool m_PreserveAspect;
		[SerializeField]
		private bool m_FillCenter = true;
		[SerializeField]
		private FillMethod m_FillMethod = FillMethod.Radial360;
		[SerializeField]
		private float m_FillAmount = 1.0f;
		[SerializeField]
		private bool m_FillClockwise = true;
		[SerializeField]
		private int m_FillOrigin;

		private Sprite m_OverrideSprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (m_Sprite != value)
				{
					m_Sprite = value;
					SetAllDirty();
				}
			}
		}

		/// <summary>
		/// Shown instead of sprite while set; reads back the sprite when there is none.
		/// </summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set
			{
				if (m_OverrideSprite != value)
				{
					m_OverrideSprite = value;
					SetAllDirty();
				}
			}
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set { m_PreserveAspect = value; }
		}

		public bool fillCenter
		{
			get { return m_FillCenter; }
			set { m_FillCenter = value; }
		}

		public FillMethod fillMethod
		{
			get { return m_FillMethod; }
			set { m_FillMethod = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public bool fillClockwise
		{
			get { return m_FillClockwise; }
			set { m_FillClockwise = value; }
		}

		public int fillOrigin
		{
			get { return m_FillOrigin; }
			set { m_FillOrigin = value; }
		}
	}
}
