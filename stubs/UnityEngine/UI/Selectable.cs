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

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
		public Sprite disabledSprite;
	}

	[Serializable]
	public struct Navigation
	{
		[Flags]
		public enum Mode
		{
			None = 0,
			Horizontal = 1,
			Vertical = 2,
			Automatic = 3,
			Explicit = 4
		}

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;

		public static Navigation defaultNavigation
		{
			get { return new Navigation { mode = Mode.Automatic }; }
		}
	}

	/// <summary>
	/// Holds interactability, colours and pointer/selection state. Transitions are not shown.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		[SerializeField]
		private Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField]
		private Transition m_Transition = Transition.ColorTint;
		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField]
		private SpriteState m_SpriteState;
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private Graphic m_TargetGraphic;

		private bool isPointerInside;
		private bool isPointerDown;
		private bool hasSelection;

		public Navigation navigation
		{
			get { return m_Navigation; }
			set { m_Navigation = value; }
		}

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

		public SpriteState spriteState
		{
			get { return m_SpriteState; }
			set { m_SpriteState = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set { m_TargetGraphic = value; }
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

		protected bool IsPressed()
		{
			return IsActive() && isPointerDown;
		}

		protected bool IsHighlighted()
		{
			return IsActive() && (isPointerInside || hasSelection) && !isPointerDown;
		}

		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		protected override void OnDisable()
		{
			isPointerInside = false;
			isPointerDown = false;
			hasSelection = false;
			base.OnDisable();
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
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			}
			isPointerDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			isPointerDown = false;
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
		}
	}
}
