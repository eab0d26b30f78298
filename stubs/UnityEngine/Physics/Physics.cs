// Stand-in for the Unity engine: gravity, the fixed-step integration and the scene queries.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Queries test the live enabled colliders (triggers included) whose layer is in the mask.
	/// There is no contact solving: collision messages come from the host.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>Called by the frame loop on each fixed step.</summary>
		internal static void Simulate(float deltaTime)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.Integrate(deltaTime);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Every hit along the ray, in no particular order (as Unity).</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude <= 0f)
			{
				return hits.ToArray();
			}
			Ray ray = new Ray(origin, direction);
			foreach (Collider collider in LiveColliders(layerMask))
			{
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, maxDistance))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in LiveColliders(layerMask))
			{
				if (collider.OverlapsSphere(position, radius))
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		static IEnumerable<Collider> LiveColliders(int layerMask)
		{
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled && !(collider is WheelCollider) && (layerMask & (1 << collider.gameObject.layer)) != 0)
				{
					yield return collider;
				}
			}
		}
	}
}
