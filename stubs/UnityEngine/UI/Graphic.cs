// Stand-in for the Unity engine: base of the UI graphics (holds state, draws nothing).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private bool m_RaycastTarget = true;

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty()
		{
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetMaterialDirty()
		{
		}

		/// <summary>
		/// Fills the geometry; nothing calls it, since nothing is drawn.
		/// </summary>
		protected virtual void OnFillVBO(List<UIVertex> vbo)
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
