// Stand-in for the Unity engine: the event system (selection and UI raycasts).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> systems = new List<EventSystem>();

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

		/// <summary>
		/// The UI graphics under eventData.position, topmost first: every active raycast target under
		/// enabled canvases whose screen quad holds the point. Sorted by canvas sortingOrder, then drawing
		/// (hierarchy) order, both descending.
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
				Camera camera = EventCamera(canvas);
				graphic.rectTransform.GetWorldCorners(corners);
				if (!InsideQuad(camera, corners, eventData.position))
				{
					continue;
				}
				RaycastResult result = new RaycastResult();
				result.gameObject = graphic.gameObject;
				result.depth = depth;
				result.sortingOrder = canvas.sortingOrder;
				raycastResults.Add(result);
			}
			raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
		}

		/// <summary>
		/// The camera through which the raycast sees a canvas; null for an overlay canvas.
		/// </summary>
		internal static Camera EventCamera(Canvas canvas)
		{
			return canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : (canvas.worldCamera != null ? canvas.worldCamera : Camera.main);
		}

		/// <summary>
		/// False when a canvas above is disabled; canvas is the root canvas, or the nearest one that
		/// overrides sorting.
		/// </summary>
		internal static bool IsRaycastable(Transform transform, out Canvas canvas)
		{
			canvas = null;
			bool sortingFound = false;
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
