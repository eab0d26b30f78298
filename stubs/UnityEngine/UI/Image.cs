// Stand-in for the Unity engine: UI image (holds its sprite, draws nothing).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		private Sprite m_Sprite;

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
	}
}
