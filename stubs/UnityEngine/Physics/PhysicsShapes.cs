// Stand-in for the Unity engine: geometry helpers shared by the colliders, renderers and queries.
namespace UnityEngine
{
	/// <summary>
	/// Geometry helpers. TransformedBounds builds world axis-aligned bounds from the eight
	/// transformed corners of a local box. The ray tests (box, sphere, capsule, triangle) give the
	/// hit distance as the ray parameter along the given direction. The box, sphere and capsule
	/// tests report no hit when the ray starts inside the shape. The triangle test rejects rays
	/// that reach the back face. ClosestPointOnSegment clamps to the segment's ends, and a
	/// zero-length segment gives its start.
	/// </summary>
	internal static class PhysicsShapes
	{
		/// <summary>World axis-aligned bounds of a local box through the transform.</summary>
		public static Bounds TransformedBounds(Transform transform, Vector3 localMin, Vector3 localMax)
		{
			Vector3 min = Vector3.one * float.PositiveInfinity;
			Vector3 max = Vector3.one * float.NegativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? localMin.x : localMax.x, (i & 2) == 0 ? localMin.y : localMax.y, (i & 4) == 0 ? localMin.z : localMax.z);
				Vector3 world = transform.TransformPoint(corner);
				min = Vector3.Min(min, world);
				max = Vector3.Max(max, world);
			}
			Bounds bounds = new Bounds();
			bounds.SetMinMax(min, max);
			return bounds;
		}

		/// <summary>
		/// Slab test of a world ray against a box in the transform's local space; distances stay
		/// in world units. A ray starting inside misses.
		/// </summary>
		public static bool IntersectLocalBox(Transform transform, Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(d[axis]) < 1e-12f)
				{
					if (o[axis] < min[axis] || o[axis] > max[axis])
					{
						return false;
					}
					continue;
				}
				float t0 = (min[axis] - o[axis]) / d[axis];
				float t1 = (max[axis] - o[axis]) / d[axis];
				if (t0 > t1)
				{
					float swap = t0;
					t0 = t1;
					t1 = swap;
				}
				if (t0 > enter)
				{
					enter = t0;
					enterAxis = axis;
				}
				exit = Mathf.Min(exit, t1);
			}
			if (enterAxis < 0 || enter > exit || enter < 0f)
			{
				return false;
			}
			distance = enter;
			return true;
		}

		public static bool IntersectSphere(Vector3 center, float radius, Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			Vector3 m = origin - center;
			float c = m.sqrMagnitude - radius * radius;
			if (c <= 0f)
			{
				return false;
			}
			float b = Vector3.Dot(m, direction);
			float discriminant = b * b - c;
			if (b > 0f || discriminant < 0f)
			{
				return false;
			}
			distance = -b - Mathf.Sqrt(discriminant);
			return true;
		}

		public static Vector3 ClosestPointOnSegment(Vector3 start, Vector3 end, Vector3 point)
		{
			Vector3 segment = end - start;
			float lengthSquared = segment.sqrMagnitude;
			if (lengthSquared <= 0f)
			{
				return start;
			}
			float t = Mathf.Clamp01(Vector3.Dot(point - start, segment) / lengthSquared);
			return start + segment * t;
		}

		/// <summary>Nearest hit of the cylinder side and the two end spheres.</summary>
		public static bool IntersectCapsule(Vector3 start, Vector3 end, float radius, Vector3 origin, Vector3 direction, out float distance)
		{
			distance = float.PositiveInfinity;
			if ((ClosestPointOnSegment(start, end, origin) - origin).sqrMagnitude <= radius * radius)
			{
				return false;
			}
			Vector3 axis = end - start;
			float length = axis.magnitude;
			if (length > 0f)
			{
				axis /= length;
				Vector3 m = origin - start;
				Vector3 dPerp = direction - axis * Vector3.Dot(direction, axis);
				Vector3 mPerp = m - axis * Vector3.Dot(m, axis);
				float a = dPerp.sqrMagnitude;
				float b = 2f * Vector3.Dot(mPerp, dPerp);
				float c = mPerp.sqrMagnitude - radius * radius;
				float discriminant = b * b - 4f * a * c;
				if (a > 1e-12f && discriminant >= 0f)
				{
					float t = (-b - Mathf.Sqrt(discriminant)) / (2f * a);
					float s = Vector3.Dot(m + direction * t, axis);
					if (t >= 0f && s >= 0f && s <= length)
					{
						distance = t;
					}
				}
			}
			float sphereDistance;
			if (IntersectSphere(start, radius, origin, direction, out sphereDistance) && sphereDistance < distance)
			{
				distance = sphereDistance;
			}
			if (IntersectSphere(end, radius, origin, direction, out sphereDistance) && sphereDistance < distance)
			{
				distance = sphereDistance;
			}
			return distance < float.PositiveInfinity;
		}

		/// <summary>Möller–Trumbore against the front face (clockwise winding, as Unity).</summary>
		public static bool IntersectTriangle(Vector3 a, Vector3 b, Vector3 c, Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			Vector3 edge1 = b - a;
			Vector3 edge2 = c - a;
			if (Vector3.Dot(Vector3.Cross(edge1, edge2), direction) >= 0f)
			{
				return false;
			}
			Vector3 p = Vector3.Cross(direction, edge2);
			float determinant = Vector3.Dot(edge1, p);
			if (Mathf.Abs(determinant) < 1e-12f)
			{
				return false;
			}
			float inverse = 1f / determinant;
			Vector3 s = origin - a;
			float u = Vector3.Dot(s, p) * inverse;
			if (u < 0f || u > 1f)
			{
				return false;
			}
			Vector3 q = Vector3.Cross(s, edge1);
			float v = Vector3.Dot(direction, q) * inverse;
			if (v < 0f || u + v > 1f)
			{
				return false;
			}
			distance = Vector3.Dot(edge2, q) * inverse;
			return distance >= 0f;
		}
	}
}
