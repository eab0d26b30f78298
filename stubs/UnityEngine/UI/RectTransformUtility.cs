// Stand-in for the Unity engine: conversions between screen points and rect transforms.
namespace UnityEngine
{
	/// <summary>
	/// Without a camera (overlay canvas) a screen point is the world point with z = 0; with a
	/// camera the camera's projection is used.
	/// </summary>
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			Vector3 screenPoint = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(screenPoint.x, screenPoint.y);
		}

		/// <summary>
		/// Where the screen point meets the plane of rect, in world space.
		/// </summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0.0f);
				return true;
			}
			Ray ray = cam.ScreenPointToRay(screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float distance;
			if (!plane.Raycast(ray, out distance))
			{
				worldPoint = Vector3.zero;
				return false;
			}
			worldPoint = ray.GetPoint(distance);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 worldPoint;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
			{
				localPoint = Vector2.zero;
				return false;
			}
			Vector3 local = rect.InverseTransformPoint(worldPoint);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}
