// Stand-in for the Unity engine: the UI layout element (holds its settings; no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField]
		private bool m_IgnoreLayout;

		public virtual bool ignoreLayout
		{
			get { return m_IgnoreLayout; }
			set { m_IgnoreLayout = value; }
		}
	}
}
