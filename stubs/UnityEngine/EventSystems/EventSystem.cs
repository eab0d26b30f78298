// Stand-in for the Unity engine: the event system (selection and UI raycasts).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> systems = new List<EventSystem>();

		[SerializeField]
		private GameObject m_FirstSelected;
		[SerializeField]
		private bool m_sendNavigationEvents = true;
		[SerializeField]
		private int m_DragThreshold = 5;

		private GameObject currentSelected;
		private bool selectionGuard;

		/// <summary>
		/// The first enabled event system, or null when there is none.
		/// </summary>
		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
			set
			{
				if (value != null)
				{
					systems.Remove(value);
					systems.Insert(0, value);
				}
			}
		}

		public GameObject firstSelectedGameObject
		{
			get { return m_FirstSelected; }
			set { m_FirstSelected = value; }
		}

		public bool sendNavigationEvents
		{
			get { return m_sendNavigationEvents; }
			set { m_sendNavigationEvents = value; }
		}

		public int pixelDragThreshold
		{
			get { return m_DragThreshold; }
			set { m_DragThreshold = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return currentSelected; }
		}

		public bool alreadySelecting
		{
			get { return selectionGuard; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			base.OnDisable();
		}

		protected override void Start()
		{
			base.Start();
			if (m_FirstSelected != null && currentSelected == null)
			{
				SetSelectedGameObject(m_FirstSelected);
			}
		}

		/// <summary>
		/// Sends OnDeselect to the old selection and OnSelect to the new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (selectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			selectionGuard = true;
			if (selected != currentSelected)
			{
				ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.deselectHandler);
				currentSelected = selected;
				ExecuteEvents.Execute(currentSelected, pointer, ExecuteEvents.selectHandler);
			}
			selectionGuard = false;
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		/// <summary>
		/// The UI graphics under eventData.position, topmost first: every active raycast target under
		/// enabled canvases and not under a group that lets raycasts through, whose screen quad holds the
		/// point. Sorted by canvas sortingOrder, then drawing (hierarchy) order, both descending. There is
		/// no raycaster component, so module stays null.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Vector3[] corners = new Vector3[4];
			Graphic[] graphics = Object.FindObjectsOfType<Graphic>();
			for (int depth = 0; depth < graphics.Length; depth++)
			{
				Graphic graphic = graphics[depth];
				Canvas canvas;
				if (!graphic.IsActive() || !graphic.raycastTarget || graphic.rectTransform == null || !IsRaycastable(graphic.transform, out canvas))
				{
					continue;
				}
				Camera camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : (canvas.worldCamera != null ? canvas.worldCamera : Camera.main);
				graphic.rectTransform.GetWorldCorners(corners);
				if (!InsideQuad(camera, corners, eventData.position))
				{
					continue;
				}
				RaycastResult result = new RaycastResult();
				result.gameObject = graphic.gameObject;
				result.distance = camera != null ? Vector3.Dot(graphic.transform.position - camera.transform.position, camera.transform.forward) : 0.0f;
				result.depth = depth;
				result.sortingOrder = canvas.sortingOrder;
				result.screenPosition = eventData.position;
				raycastResults.Add(result);
			}
			raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
			for (int i = 0; i < raycastResults.Count; i++)
			{
				RaycastResult result = raycastResults[i];
				result.index = i;
				raycastResults[i] = result;
			}
		}

		/// <summary>
		/// False when a canvas above is disabled or a canvas group above blocks no raycasts; canvas is
		/// the root canvas, or the nearest one that overrides sorting.
		/// </summary>
		private static bool IsRaycastable(Transform transform, out Canvas canvas)
		{
			canvas = null;
			bool sortingFound = false;
			bool ignoreGroups = false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null)
				{
					if (!c.enabled)
					{
						return false;
					}
					if (!sortingFound)
					{
						canvas = c;
						sortingFound = c.overrideSorting;
					}
				}
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !ignoreGroups)
				{
					if (!group.blocksRaycasts)
					{
						return false;
					}
					ignoreGroups = group.ignoreParentGroups;
				}
			}
			return canvas != null;
		}

		/// <summary>
		/// Whether the screen point lies in the quad of the four world corners seen through camera
		/// (null: the world points are screen points).
		/// </summary>
		private static bool InsideQuad(Camera camera, Vector3[] corners, Vector2 point)
		{
			float sign = 0.0f;
			for (int i = 0; i < 4; i++)
			{
				Vector2 a = RectTransformUtility.WorldToScreenPoint(camera, corners[i]);
				Vector2 b = RectTransformUtility.WorldToScreenPoint(camera, corners[(i + 1) % 4]);
				float cross = (b.x - a.x) * (point.y - a.y) - (b.y - a.y) * (point.x - a.x);
				if (cross * sign < 0.0f)
				{
					return false;
				}
				if (cross != 0.0f)
				{
					sign = cross;
				}
			}
			return sign != 0.0f;
		}
	}
}
