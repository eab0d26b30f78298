// Stand-in for the Unity engine: base of the interactive UI components.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					normalColor = new Color32(255, 255, 255, 255),
					highlightedColor = new Color32(245, 245, 245, 255),
					pressedColor = new Color32(200, 200, 200, 255),
					disabledColor = new Color32(200, 200, 200, 128),
					colorMultiplier = 1.0f,
					fadeDuration = 0.1f
				};
			}
		}
	}

	/// <summary>
	/// Holds interactability and colours; a left press selects it. Transitions are not shown.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		[SerializeField]
		private Transition m_Transition = Transition.ColorTint;
		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private Graphic m_TargetGraphic;

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		/// <summary>
		/// Interactable and not inside a CanvasGroup that forbids interaction (up to a group that
		/// ignores its parents).
		/// </summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						break;
					}
				}
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting)
			{
				return;
			}
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if (IsInteractable() && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			}
		}
	}
}
