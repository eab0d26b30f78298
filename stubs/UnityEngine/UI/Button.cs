// Stand-in for the Unity engine: UI button.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A host clicks it with onClick.Invoke() or, honouring interactability (CanvasGroup), OnPointerClick.
	/// </summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		private void Press()
		{
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Press();
		}
	}
}
