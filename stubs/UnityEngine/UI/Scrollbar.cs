// Stand-in for the Unity engine: UI scrollbar.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		private RectTransform m_HandleRect;
		[SerializeField]
		private Direction m_Direction = Direction.LeftToRight;
		[SerializeField]
		private float m_Value;
		[SerializeField]
		private float m_Size = 0.2f;
		[SerializeField]
		private int m_NumberOfSteps;
		[SerializeField]
		private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public RectTransform handleRect
		{
			get { return m_HandleRect; }
			set { m_HandleRect = value; }
		}

		public Direction direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		/// <summary>
		/// Clamped to 0..1 and snapped to numberOfSteps (when above 1); a change invokes
		/// onValueChanged.
		/// </summary>
		public float value
		{
			get
			{
				float result = m_Value;
				if (m_NumberOfSteps > 1)
				{
					result = Mathf.Round(result * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				}
				return result;
			}
			set
			{
				float oldValue = this.value;
				m_Value = Mathf.Clamp01(value);
				if (oldValue != this.value)
				{
					m_OnValueChanged.Invoke(this.value);
				}
			}
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}

		public int numberOfSteps
		{
			get { return m_NumberOfSteps; }
			set { m_NumberOfSteps = value; }
		}

		public ScrollEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}
	}
}
