// Stand-in for the Unity engine: UI toggle.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField]
		private bool m_IsOn;

		/// <summary>
		/// Setting a new value invokes onValueChanged.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
			{
				return;
			}
			m_IsOn = value;
			if (sendCallback)
			{
				onValueChanged.Invoke(m_IsOn);
			}
		}

		private void InternalToggle()
		{
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// eventData is ignored, so any button toggles, while Unity's Toggle answers only the
			// left button.
			InternalToggle();
		}
	}
}
