// Stand-in for the Unity engine: colliders with their world-space shapes for the physics queries and contacts.
namespace UnityEngine
{
	/// <summary>
	/// Base of the colliders. A ray that starts inside a shape does not hit it, as in Unity.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>World-space axis-aligned bounds of the shape.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>The rigidbody on this object or its nearest parent with one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 direction = ray.direction.normalized;
			float distance;
			if (!IntersectRay(ray.origin, direction, out distance) || distance > maxDistance)
			{
				return false;
			}
			hitInfo.point = ray.origin + direction * distance;
			hitInfo.distance = distance;
			return true;
		}

		/// <summary>Entry distance along a normalized world ray.</summary>
		internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			return false;
		}

		/// <summary>The point of the shape nearest to a world point (the point itself inside the shape).</summary>
		internal virtual Vector3 ClosestPoint(Vector3 point)
		{
			return bounds.ClosestPoint(point);
		}

		/// <summary>The outward normal of the surface nearest to a point inside the shape.</summary>
		internal virtual Vector3 InsideNormal(Vector3 point)
		{
			Vector3 offset = point - bounds.center;
			return offset.sqrMagnitude > 0f ? offset.normalized : Vector3.up;
		}

		/// <summary>The inner segment (a point for a sphere) and radius of a round shape; boxes and meshes have none.</summary>
		internal virtual bool GetCore(out Vector3 start, out Vector3 end, out float radius)
		{
			start = end = Vector3.zero;
			radius = 0f;
			return false;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
		}

		/// <summary>Size of the shape along the object's axes, in world units (for the inertia).</summary>
		internal virtual Vector3 GetScaledSize()
		{
			return Vector3.one;
		}

		internal Vector3 AbsoluteScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return PhysicsShapes.TransformedBounds(transform, center - size * 0.5f, center + size * 0.5f); }
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			return PhysicsShapes.IntersectLocalBox(transform, center - size * 0.5f, center + size * 0.5f, origin, direction, out distance);
		}

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 local = transform.InverseTransformPoint(point);
			Vector3 min = center - size * 0.5f;
			Vector3 max = center + size * 0.5f;
			return transform.TransformPoint(new Vector3(Mathf.Clamp(local.x, min.x, max.x), Mathf.Clamp(local.y, min.y, max.y), Mathf.Clamp(local.z, min.z, max.z)));
		}

		/// <summary>The normal of the face nearest to the point.</summary>
		internal override Vector3 InsideNormal(Vector3 point)
		{
			Vector3 local = transform.InverseTransformPoint(point) - center;
			Vector3 normal = Vector3.zero;
			float nearest = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float depth = size[axis] * 0.5f - Mathf.Abs(local[axis]);
				if (depth < nearest)
				{
					nearest = depth;
					normal = Vector3.zero;
					normal[axis] = local[axis] < 0f ? -1f : 1f;
				}
			}
			return transform.TransformDirection(normal).normalized;
		}

		internal override Vector3 GetScaledSize()
		{
			return Vector3.Scale(size, AbsoluteScale());
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		/// <summary>Radius scaled by the largest absolute scale axis, as in Unity.</summary>
		internal float WorldRadius
		{
			get
			{
				Vector3 s = AbsoluteScale();
				return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			return PhysicsShapes.IntersectSphere(WorldCenter, WorldRadius, origin, direction, out distance);
		}

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 offset = point - WorldCenter;
			return offset.magnitude <= WorldRadius ? point : WorldCenter + offset.normalized * WorldRadius;
		}

		internal override bool GetCore(out Vector3 start, out Vector3 end, out float radius)
		{
			start = end = WorldCenter;
			radius = WorldRadius;
			return true;
		}

		internal override Vector3 GetScaledSize()
		{
			return Vector3.one * (2f * WorldRadius);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>Axis of the capsule: 0 = x, 1 = y, 2 = z.</summary>
		public int direction = 1;

		/// <summary>World end points of the inner segment and the world radius.</summary>
		internal void GetWorldSegment(out Vector3 start, out Vector3 end, out float worldRadius)
		{
			Vector3 s = AbsoluteScale();
			Vector3 localAxis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float axisScale = s[direction];
			float radiusScale = Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			worldRadius = radius * radiusScale;
			float half = Mathf.Max(height * axisScale * 0.5f - worldRadius, 0f);
			Vector3 c = transform.TransformPoint(center);
			Vector3 axis = transform.TransformDirection(localAxis).normalized;
			start = c - axis * half;
			end = c + axis * half;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 start, end;
				float r;
				GetWorldSegment(out start, out end, out r);
				Vector3 extent = Vector3.one * r;
				Bounds result = new Bounds();
				result.SetMinMax(Vector3.Min(start, end) - extent, Vector3.Max(start, end) + extent);
				return result;
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 rayDirection, out float distance)
		{
			Vector3 start, end;
			float r;
			GetWorldSegment(out start, out end, out r);
			return PhysicsShapes.IntersectCapsule(start, end, r, origin, rayDirection, out distance);
		}

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 start, end;
			float r;
			GetWorldSegment(out start, out end, out r);
			Vector3 axis = PhysicsShapes.ClosestPointOnSegment(start, end, point);
			Vector3 offset = point - axis;
			return offset.magnitude <= r ? point : axis + offset.normalized * r;
		}

		internal override bool GetCore(out Vector3 start, out Vector3 end, out float radius)
		{
			GetWorldSegment(out start, out end, out radius);
			return true;
		}

		internal override Vector3 GetScaledSize()
		{
			Vector3 s = AbsoluteScale();
			Vector3 size = Vector3.one * (2f * radius);
			size[direction] = Mathf.Max(height, 2f * radius);
			return Vector3.Scale(size, s);
		}
	}

	/// <summary>
	/// Rays test the mesh's front faces; overlaps use its world bounds. Without a sharedMesh the
	/// object's MeshFilter mesh is used.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		Mesh ActiveMesh
		{
			get
			{
				if (sharedMesh != null)
				{
					return sharedMesh;
				}
				MeshFilter filter = GetComponent<MeshFilter>();
				return filter != null ? filter.sharedMesh : null;
			}
		}

		public override Bounds bounds
		{
			get
			{
				Mesh mesh = ActiveMesh;
				if (mesh == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds local = mesh.bounds;
				return PhysicsShapes.TransformedBounds(transform, local.min, local.max);
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = float.PositiveInfinity;
			Mesh mesh = ActiveMesh;
			if (mesh == null)
			{
				return false;
			}
			Vector3[] vertices = mesh.vertices;
			int[] triangles = mesh.triangles;
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(vertices[triangles[i]]);
				Vector3 b = transform.TransformPoint(vertices[triangles[i + 1]]);
				Vector3 c = transform.TransformPoint(vertices[triangles[i + 2]]);
				float t;
				if (PhysicsShapes.IntersectTriangle(a, b, c, origin, direction, out t) && t < distance)
				{
					distance = t;
				}
			}
			return distance < float.PositiveInfinity;
		}

		internal override Vector3 GetScaledSize()
		{
			Mesh mesh = ActiveMesh;
			return mesh != null ? Vector3.Scale(mesh.bounds.size, AbsoluteScale()) : Vector3.one;
		}
	}

	/// <summary>Holds its settings; queries do not hit wheel colliders.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.one * (2f * radius)); }
		}

		internal override bool OverlapsSphere(Vector3 sphereCenter, float sphereRadius)
		{
			return false;
		}
	}
}
