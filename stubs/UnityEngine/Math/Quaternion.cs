// Stand-in for the Unity engine: rotations as unit quaternions.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Rotation quaternion. Euler angles are in degrees and follow Unity's convention:
	/// rotate about z, then x, then y (so q = qy * qx * qz).
	/// </summary>
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		/// <summary>
		/// In this stub only Angle reads this value; Unity also uses it in an approximate == and !=
		/// based on the dot product, and this stub defines neither operator.
		/// </summary>
		public const float kEpsilon = 1e-6f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		public Quaternion normalized { get { return Normalize(this); } }

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Mathf.Deg2Rad * 0.5;
			double hy = y * Mathf.Deg2Rad * 0.5;
			double hz = z * Mathf.Deg2Rad * 0.5;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qy * qx * qz, expanded.
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		private static Vector3 ToEuler(Quaternion q)
		{
			double x = q.x, y = q.y, z = q.z, w = q.w;
			double n = x * x + y * y + z * z + w * w;
			double s = n > 0.0 ? 2.0 / n : 0.0;
			// Rotation matrix entries needed for R = Ry * Rx * Rz.
			double m00 = 1.0 - s * (y * y + z * z);
			double m01 = s * (x * y - w * z);
			double m02 = s * (x * z + w * y);
			double m10 = s * (x * y + w * z);
			double m11 = 1.0 - s * (x * x + z * z);
			double m12 = s * (y * z - w * x);
			double m22 = 1.0 - s * (x * x + y * y);
			double ex, ey, ez;
			double sinX = -m12;
			if (sinX >= 0.999999)
			{
				ex = Math.PI / 2.0;
				ey = Math.Atan2(m01, m00);
				ez = 0.0;
			}
			else if (sinX <= -0.999999)
			{
				ex = -Math.PI / 2.0;
				ey = Math.Atan2(-m01, m00);
				ez = 0.0;
			}
			else
			{
				ex = Math.Asin(sinX);
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
		}

		private static float WrapDegrees(double radians)
		{
			double degrees = radians * (180.0 / Math.PI) + 0.0;
			degrees %= 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			float result = (float)degrees;
			return result >= 360f ? 0f : result;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < Mathf.Epsilon)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>Shortest-arc rotation that turns fromDirection into toDirection.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude < Mathf.Epsilon || b.sqrMagnitude < Mathf.Epsilon)
			{
				return identity;
			}
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				// Opposite directions: half turn about any axis perpendicular to a.
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				axis.Normalize();
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>Angle in degrees between the two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return dot > 1f - kEpsilon ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			double dot = Dot(a, b);
			if (dot < 0.0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			double wa, wb;
			if (dot > 0.9995)
			{
				// Nearly the same rotation: linear blend, normalised below.
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(Math.Min(dot, 1.0));
				double sinTheta = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sinTheta;
				wb = Math.Sin(t * theta) / sinTheta;
			}
			return Normalize(new Quaternion(
				(float)(wa * a.x + wb * b.x),
				(float)(wa * a.y + wb * b.y),
				(float)(wa * a.z + wb * b.z),
				(float)(wa * a.w + wb * b.w)));
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>Rotates the point by the rotation.</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v' = v + 2w(q x v) + 2 q x (q x v)
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + (rotation.y * tz - rotation.z * ty),
				point.y + rotation.w * ty + (rotation.z * tx - rotation.x * tz),
				point.z + rotation.w * tz + (rotation.x * ty - rotation.y * tx));
		}

		public bool Equals(Quaternion other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion && Equals((Quaternion)other);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
