// Stand-in for the Unity engine: base of the interactive UI components.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color highlightedColor;
		public Color pressedColor;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					highlightedColor = new Color32(245, 245, 245, 255),
					pressedColor = new Color32(200, 200, 200, 255)
				};
			}
		}
	}

	/// <summary>
	/// Holds its colours; a press selects it. Transitions are not shown.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		/// <summary>
		/// Not inside a CanvasGroup that forbids interaction.
		/// </summary>
		public virtual bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
				{
					return false;
				}
			}
			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsInteractable() && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			}
		}
	}
}
