// Stand-in for the Unity engine: UI slider.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		private float m_Value;
		[SerializeField]
		private SliderEvent m_OnValueChanged = new SliderEvent();

		/// <summary>
		/// Clamped to 0..1; a change invokes onValueChanged.
		/// </summary>
		public virtual float value
		{
			get
			{
				return m_Value;
			}
			set
			{
				Set(value);
			}
		}

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		private void Set(float input)
		{
			float newValue = Mathf.Clamp01(input);
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}
}
