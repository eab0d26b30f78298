// Stand-in for the Unity engine: UI scroll view (moves its content; no elastic spring-back).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Positions are worked out in the view's local space from the content's and the view's rects,
	/// as in Unity. The content is expected to be a child of the view. After a drag, inertia keeps
	/// the content moving by velocity, slowed by decelerationRate.
	/// </summary>
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private bool m_Horizontal = true;
		[SerializeField]
		private bool m_Vertical = true;
		[SerializeField]
		private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField]
		private float m_Elasticity = 0.1f;
		[SerializeField]
		private bool m_Inertia = true;
		[SerializeField]
		private float m_DecelerationRate = 0.135f;
		[SerializeField]
		private float m_ScrollSensitivity = 1.0f;
		[SerializeField]
		private RectTransform m_Viewport;
		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		private Vector2 m_Velocity;
		private bool m_Dragging;
		private Vector2 m_PointerStartLocalCursor;
		private Vector2 m_ContentStartPosition;
		private Vector2 m_PrevPosition;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public MovementType movementType
		{
			get { return m_MovementType; }
			set { m_MovementType = value; }
		}

		public float elasticity
		{
			get { return m_Elasticity; }
			set { m_Elasticity = value; }
		}

		public bool inertia
		{
			get { return m_Inertia; }
			set { m_Inertia = value; }
		}

		public float decelerationRate
		{
			get { return m_DecelerationRate; }
			set { m_DecelerationRate = value; }
		}

		public float scrollSensitivity
		{
			get { return m_ScrollSensitivity; }
			set { m_ScrollSensitivity = value; }
		}

		public RectTransform viewport
		{
			get { return m_Viewport; }
			set { m_Viewport = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalizedPosition(0); }
			set { SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		public void StopMovement()
		{
			m_Velocity = Vector2.zero;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_PrevPosition = ContentPosition();
		}

		protected override void OnDisable()
		{
			m_Dragging = false;
			m_Velocity = Vector2.zero;
			base.OnDisable();
		}

		private static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : v.y;
		}

		private Vector2 ContentPosition()
		{
			if (m_Content == null)
			{
				return Vector2.zero;
			}
			Vector3 position = m_Content.localPosition;
			return new Vector2(position.x, position.y);
		}

		private void SetContentPosition(Vector2 position)
		{
			Vector3 localPosition = m_Content.localPosition;
			if (m_Horizontal)
			{
				localPosition.x = position.x;
			}
			if (m_Vertical)
			{
				localPosition.y = position.y;
			}
			m_Content.localPosition = localPosition;
		}

		/// <summary>
		/// The view's rect and the content's rect in the view's local space, as min and size.
		/// </summary>
		private void GetBounds(out Vector2 viewMin, out Vector2 viewSize, out Vector2 contentMin, out Vector2 contentSize)
		{
			RectTransform view = viewRect;
			Rect viewLocal = view.rect;
			viewMin = new Vector2(viewLocal.xMin, viewLocal.yMin);
			viewSize = new Vector2(viewLocal.width, viewLocal.height);
			if (m_Content == null)
			{
				contentMin = Vector2.zero;
				contentSize = Vector2.zero;
				return;
			}
			Rect contentLocal = m_Content.rect;
			Vector2[] corners =
			{
				new Vector2(contentLocal.xMin, contentLocal.yMin),
				new Vector2(contentLocal.xMin, contentLocal.yMax),
				new Vector2(contentLocal.xMax, contentLocal.yMax),
				new Vector2(contentLocal.xMax, contentLocal.yMin)
			};
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
			Vector2 max = new Vector2(float.MinValue, float.MinValue);
			foreach (Vector2 corner in corners)
			{
				Vector3 world = m_Content.TransformPoint(new Vector3(corner.x, corner.y, 0.0f));
				Vector3 inView = view.InverseTransformPoint(world);
				min = new Vector2(Mathf.Min(min.x, inView.x), Mathf.Min(min.y, inView.y));
				max = new Vector2(Mathf.Max(max.x, inView.x), Mathf.Max(max.y, inView.y));
			}
			contentMin = min;
			contentSize = max - min;
		}

		private float GetNormalizedPosition(int axis)
		{
			Vector2 viewMin, viewSize, contentMin, contentSize;
			GetBounds(out viewMin, out viewSize, out contentMin, out contentSize);
			float viewMinAxis = Axis(viewMin, axis);
			float contentMinAxis = Axis(contentMin, axis);
			float hiddenLength = Axis(contentSize, axis) - Axis(viewSize, axis);
			if (hiddenLength <= 0.0f)
			{
				return viewMinAxis > contentMinAxis ? 1.0f : 0.0f;
			}
			return (viewMinAxis - contentMinAxis) / hiddenLength;
		}

		/// <summary>
		/// Moves the content so that value 0 aligns its start with the view's start and 1 its end
		/// with the view's end; values outside 0..1 move it further.
		/// </summary>
		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			Vector2 viewMin, viewSize, contentMin, contentSize;
			GetBounds(out viewMin, out viewSize, out contentMin, out contentSize);
			float hiddenLength = Axis(contentSize, axis) - Axis(viewSize, axis);
			float contentMinPosition = Axis(viewMin, axis) - value * hiddenLength;
			Vector3 localPosition = m_Content.localPosition;
			float newLocalPosition = Axis(localPosition, axis) + contentMinPosition - Axis(contentMin, axis);
			if (Mathf.Abs(Axis(localPosition, axis) - newLocalPosition) > 0.01f)
			{
				if (axis == 0)
				{
					localPosition.x = newLocalPosition;
					m_Velocity.x = 0.0f;
				}
				else
				{
					localPosition.y = newLocalPosition;
					m_Velocity.y = 0.0f;
				}
				m_Content.localPosition = localPosition;
			}
		}

		/// <summary>
		/// Inertia after a drag, velocity while dragging, and onValueChanged when the content moved.
		/// </summary>
		protected virtual void LateUpdate()
		{
			if (m_Content == null)
			{
				return;
			}
			float deltaTime = Time.unscaledDeltaTime;
			if (!m_Dragging && m_Velocity != Vector2.zero)
			{
				Vector2 position = ContentPosition();
				if (m_Inertia)
				{
					m_Velocity *= Mathf.Pow(m_DecelerationRate, deltaTime);
					if (Mathf.Abs(m_Velocity.x) < 1.0f)
					{
						m_Velocity.x = 0.0f;
					}
					if (Mathf.Abs(m_Velocity.y) < 1.0f)
					{
						m_Velocity.y = 0.0f;
					}
					position += m_Velocity * deltaTime;
				}
				else
				{
					m_Velocity = Vector2.zero;
				}
				SetContentPosition(position);
			}
			if (m_Dragging && m_Inertia && deltaTime > 0.0f)
			{
				Vector2 newVelocity = (ContentPosition() - m_PrevPosition) / deltaTime;
				m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10.0f);
			}
			if (ContentPosition() != m_PrevPosition)
			{
				m_OnValueChanged.Invoke(normalizedPosition);
				m_PrevPosition = ContentPosition();
			}
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
			{
				return;
			}
			m_PointerStartLocalCursor = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
			m_ContentStartPosition = ContentPosition();
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
			{
				return;
			}
			Vector2 localCursor;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
			{
				return;
			}
			SetContentPosition(m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor));
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			m_Dragging = false;
		}

		/// <summary>
		/// Scrolls by the wheel delta (y up), on the vertical axis unless only horizontal is on.
		/// </summary>
		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || m_Content == null)
			{
				return;
			}
			Vector2 delta = data.scrollDelta;
			delta.y *= -1.0f;
			if (m_Vertical && !m_Horizontal)
			{
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				{
					delta.y = delta.x;
				}
				delta.x = 0.0f;
			}
			if (m_Horizontal && !m_Vertical)
			{
				if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
				{
					delta.x = delta.y;
				}
				delta.y = 0.0f;
			}
			SetContentPosition(ContentPosition() + delta * m_ScrollSensitivity);
		}
	}
}
