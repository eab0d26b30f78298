// Stand-in for the Unity engine: 3D axis-aligned bounding box.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		/// <summary>True when the point is inside or on the box.</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 otherLo = bounds.min;
			Vector3 otherHi = bounds.max;
			return lo.x <= otherHi.x && hi.x >= otherLo.x && lo.y <= otherHi.y && hi.y >= otherLo.y && lo.z <= otherHi.z && hi.z >= otherLo.z;
		}

		/// <summary>The point of the box nearest to the given point.</summary>
		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Min(Vector3.Max(point, min), max);
		}

		public bool Equals(Bounds other)
		{
			return center.Equals(other.center) && extents.Equals(other.extents);
		}

		public override bool Equals(object other)
		{
			return other is Bounds && Equals((Bounds)other);
		}

		public override int GetHashCode()
		{
			return center.GetHashCode() ^ (extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
