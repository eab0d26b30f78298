// Stand-in for the Unity engine: cameras with real perspective and orthographic mapping; no drawing.
namespace UnityEngine
{
	/// <summary>
	/// Looks along its transform's forward (+z). Viewport is 0..1 over the camera's rect, screen is
	/// pixels (from Screen), and z is the distance along forward.
	/// </summary>
	public class Camera : Behaviour
	{
		float _aspect;
		bool hasAspect;

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		/// <summary>Normalized viewport rectangle on the screen.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		Vector2 TargetSize
		{
			get
			{
				return new Vector2(Screen.width, Screen.height);
			}
		}

		public Rect pixelRect
		{
			get
			{
				Vector2 size = TargetSize;
				return new Rect(rect.x * size.x, rect.y * size.y, rect.width * size.x, rect.height * size.y);
			}
			set
			{
				Vector2 size = TargetSize;
				rect = new Rect(value.x / size.x, value.y / size.y, value.width / size.x, value.height / size.y);
			}
		}

		/// <summary>Width over height of the pixel rect unless set.</summary>
		public float aspect
		{
			get
			{
				if (hasAspect)
				{
					return _aspect;
				}
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set
			{
				_aspect = value;
				hasAspect = true;
			}
		}

		/// <summary>Half width and half height of the view at a distance along forward.</summary>
		Vector2 HalfExtents(float distance)
		{
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtents(local.z);
			return new Vector3(local.x / (2f * half.x) + 0.5f, local.y / (2f * half.y) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(near, transform.rotation * Vector3.forward);
			}
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
