// Stand-in for the Unity engine: UI slider, set by the pointer on a press or a drag.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A press or a drag, while active and interactable, sets the value to the pointer's fraction along the
	/// rectangle's width, left to right, seen through its canvas's event camera. It has no fill or handle.
	/// </summary>
	public class Slider : Selectable, IDragHandler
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

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!MayDrag())
			{
				return;
			}
			base.OnPointerDown(eventData);
			UpdateDrag(eventData);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (MayDrag())
			{
				UpdateDrag(eventData);
			}
		}

		private bool MayDrag()
		{
			return IsActive() && IsInteractable();
		}

		private void UpdateDrag(PointerEventData eventData)
		{
			RectTransform clickRect = transform as RectTransform;
			Canvas canvas;
			Camera camera = EventSystem.IsRaycastable(transform, out canvas) ? EventSystem.EventCamera(canvas) : null;
			Vector2 localCursor;
			if (clickRect == null || clickRect.rect.width <= 0.0f
				|| !RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, camera, out localCursor))
			{
				return;
			}
			value = (localCursor.x - clickRect.rect.x) / clickRect.rect.width;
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
