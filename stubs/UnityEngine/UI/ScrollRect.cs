// Stand-in for the Unity engine: UI scroll view (moves its content; no elastic spring-back).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Positions are worked out in the view's local space from the content's and the view's rects,
	/// as in Unity. The content is expected to be a child of the view, whose canvas draws in screen
	/// space (a pointer event names no camera). After a drag, inertia keeps the content moving by
	/// velocity, slowed by the deceleration rate.
	/// </summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private float m_DecelerationRate = 0.135f;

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

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		protected RectTransform viewRect
		{
			get { return transform as RectTransform; }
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
			m_Content.localPosition = new Vector3(position.x, position.y, m_Content.localPosition.z);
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
		/// Inertia after a drag and velocity while dragging.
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
				m_Velocity *= Mathf.Pow(m_DecelerationRate, deltaTime);
				if (Mathf.Abs(m_Velocity.x) < 1.0f)
				{
					m_Velocity.x = 0.0f;
				}
				if (Mathf.Abs(m_Velocity.y) < 1.0f)
				{
					m_Velocity.y = 0.0f;
				}
				SetContentPosition(ContentPosition() + m_Velocity * deltaTime);
			}
			if (m_Dragging && deltaTime > 0.0f)
			{
				Vector2 newVelocity = (ContentPosition() - m_PrevPosition) / deltaTime;
				m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10.0f);
			}
			m_PrevPosition = ContentPosition();
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!IsActive() || m_Content == null)
			{
				return;
			}
			m_PointerStartLocalCursor = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocalCursor);
			m_ContentStartPosition = ContentPosition();
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsActive() || m_Content == null)
			{
				return;
			}
			Vector2 localCursor;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out localCursor))
			{
				return;
			}
			SetContentPosition(m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor));
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}
	}
}
