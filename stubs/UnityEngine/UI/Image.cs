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

		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Type m_Type = Type.Simple;
		[SerializeField]
		private bool m_PreserveAspect;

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
	}
}
