// Stand-in for the Unity engine: an infinite plane, dot(normal, p) + distance = 0.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			m_Normal = Vector3.Cross(b - a, c - a).normalized;
			m_Distance = -Vector3.Dot(m_Normal, a);
		}

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		/// <summary>Signed distance; positive on the side the normal points to.</summary>
		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(m_Normal, point) + m_Distance;
		}

		public bool GetSide(Vector3 point)
		{
			return GetDistanceToPoint(point) > 0f;
		}

		public bool SameSide(Vector3 inPt0, Vector3 inPt1)
		{
			float d0 = GetDistanceToPoint(inPt0);
			float d1 = GetDistanceToPoint(inPt1);
			return (d0 > 0f && d1 > 0f) || (d0 <= 0f && d1 <= 0f);
		}

		/// <summary>
		/// Distance along the ray to the plane. False when the ray is parallel (enter = 0) or the
		/// plane lies behind the origin (enter is then the negative distance).
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Abs(vdot) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
