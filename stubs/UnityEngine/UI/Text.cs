// Stand-in for the Unity engine: UI text (holds its string, draws nothing).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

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
	}
}
