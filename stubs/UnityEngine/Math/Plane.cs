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
