// Stand-in for the Unity engine: 4x4 transformation matrices (column vectors, m[row, column]).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unity defines == and != for Matrix4x4, comparing the four columns with Vector4's approximate
	/// ==; this stub defines neither, so only Equals, which compares the columns exactly, is
	/// available.
	/// </summary>
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>Element by column-major index (row + column * 4).</summary>
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public void SetColumn(int index, Vector4 column)
		{
			this[0, index] = column.x;
			this[1, index] = column.y;
			this[2, index] = column.z;
			this[3, index] = column.w;
		}

		/// <summary>Translation, then rotation, then scale: M = T * R * S.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - (yy + zz)) * s.x;
			m.m10 = (xy + wz) * s.x;
			m.m20 = (xz - wy) * s.x;
			m.m01 = (xy - wz) * s.y;
			m.m11 = (1f - (xx + zz)) * s.y;
			m.m21 = (yz + wx) * s.y;
			m.m02 = (xz + wy) * s.z;
			m.m12 = (yz - wx) * s.z;
			m.m22 = (1f - (xx + yy)) * s.z;
			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		/// <summary>The inverse; all zeros when the matrix is singular, as in Unity.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting, in double precision.
				double[,] a = new double[4, 8];
				for (int row = 0; row < 4; row++)
				{
					for (int column = 0; column < 4; column++)
					{
						a[row, column] = this[row, column];
					}
					a[row, row + 4] = 1.0;
				}
				for (int column = 0; column < 4; column++)
				{
					int pivot = column;
					for (int row = column + 1; row < 4; row++)
					{
						if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
						{
							pivot = row;
						}
					}
					if (Math.Abs(a[pivot, column]) < 1e-12)
					{
						return zero;
					}
					if (pivot != column)
					{
						for (int k = 0; k < 8; k++)
						{
							double temp = a[column, k];
							a[column, k] = a[pivot, k];
							a[pivot, k] = temp;
						}
					}
					double scale = 1.0 / a[column, column];
					for (int k = 0; k < 8; k++)
					{
						a[column, k] *= scale;
					}
					for (int row = 0; row < 4; row++)
					{
						if (row != column && a[row, column] != 0.0)
						{
							double factor = a[row, column];
							for (int k = 0; k < 8; k++)
							{
								a[row, k] -= factor * a[column, k];
							}
						}
					}
				}
				Matrix4x4 result = new Matrix4x4();
				for (int row = 0; row < 4; row++)
				{
					for (int column = 0; column < 4; column++)
					{
						result[row, column] = (float)a[row, column + 4];
					}
				}
				return result;
			}
		}

		/// <summary>Transforms a point with the full matrix, including the projective divide.</summary>
		public Vector3 MultiplyPoint(Vector3 p)
		{
			float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		/// <summary>Transforms a point by the affine part (rotation, scale, translation).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		/// <summary>Transforms a direction (no translation).</summary>
		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 result = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					result[row, column] =
						lhs[row, 0] * rhs[0, column] +
						lhs[row, 1] * rhs[1, column] +
						lhs[row, 2] * rhs[2, column] +
						lhs[row, 3] * rhs[3, column];
				}
			}
			return result;
		}

		public bool Equals(Matrix4x4 other)
		{
			return GetColumn(0).Equals(other.GetColumn(0)) && GetColumn(1).Equals(other.GetColumn(1))
				&& GetColumn(2).Equals(other.GetColumn(2)) && GetColumn(3).Equals(other.GetColumn(3));
		}

		public override bool Equals(object other)
		{
			return other is Matrix4x4 && Equals((Matrix4x4)other);
		}

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
