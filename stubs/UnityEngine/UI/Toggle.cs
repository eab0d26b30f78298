// Stand-in for the Unity engine: UI toggle and toggle group.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition
		{
			None = 0,
			Fade = 1
		}

		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField]
		private ToggleGroup m_Group;
		[SerializeField]
		private bool m_IsOn;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				SetToggleGroup(value, true);
			}
		}

		/// <summary>
		/// Setting a new value invokes onValueChanged; turning on switches the group's others off.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			ToggleGroup oldGroup = m_Group;
			if (m_Group != null)
			{
				m_Group.UnregisterToggle(this);
			}
			if (setMemberValue)
			{
				m_Group = newGroup;
			}
			if (newGroup != null && IsActive())
			{
				newGroup.RegisterToggle(this);
			}
			if (newGroup != null && newGroup != oldGroup && isOn && IsActive())
			{
				newGroup.NotifyToggleOn(this);
			}
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
			{
				return;
			}
			m_IsOn = value;
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			if (sendCallback && m_IsOn == value)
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
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			InternalToggle();
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField]
		private bool m_AllowSwitchOff;

		private readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
			{
				toggles.Add(toggle);
			}
		}

		public void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		/// <summary>
		/// Switches every other registered toggle off.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}

		public bool AnyTogglesOn()
		{
			return toggles.Any(t => t.isOn);
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			return toggles.Where(t => t.isOn);
		}

		public void SetAllTogglesOff()
		{
			bool oldAllowSwitchOff = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle toggle in toggles.ToArray())
			{
				toggle.isOn = false;
			}
			m_AllowSwitchOff = oldAllowSwitchOff;
		}
	}
}
