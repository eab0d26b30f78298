// Stand-in for the Unity engine: base of the UI graphics (holds state, draws nothing).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private Material m_Material;
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color != value)
				{
					m_Color = value;
					SetVerticesDirty();
				}
			}
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public virtual Material material
		{
			get { return m_Material; }
			set
			{
				if (m_Material != value)
				{
					m_Material = value;
					SetMaterialDirty();
				}
			}
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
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
		[SerializeField]
		private bool m_Maskable = true;

		public bool maskable
		{
			get { return m_Maskable; }
			set { m_Maskable = value; }
		}
	}
}
