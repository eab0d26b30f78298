using UnityEngine;

namespace TordeRel.Math
{
	public static class Vector2Helper
	{
		/// <summary>
		/// True if segment a1-a2 and segment b1-b2 meet, including touching at an end point.
		/// Parallel segments count as not meeting. A bounding box test rejects most pairs early.
		/// </summary>
		public static bool FasterLineSegmentIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
		{
			if (Mathf.Max(a1.x, a2.x) < Mathf.Min(b1.x, b2.x) || Mathf.Max(b1.x, b2.x) < Mathf.Min(a1.x, a2.x)
				|| Mathf.Max(a1.y, a2.y) < Mathf.Min(b1.y, b2.y) || Mathf.Max(b1.y, b2.y) < Mathf.Min(a1.y, a2.y))
			{
				return false;
			}

			Vector2 a = a2 - a1;
			Vector2 b = b1 - b2;
			Vector2 c = a1 - b1;

			// a1 + alpha * a == b1 + beta * (b2 - b1), solved by Cramer's rule with a shared
			// denominator; both parameters must lie in 0..1.
			float denominator = a.y * b.x - a.x * b.y;
			if (denominator == 0f)
				return false;

			float alphaNumerator = b.y * c.x - b.x * c.y;
			float betaNumerator = a.x * c.y - a.y * c.x;
			return IsInUnitRange(alphaNumerator, denominator) && IsInUnitRange(betaNumerator, denominator);
		}

		/// <summary>
		/// True if numerator / denominator lies in 0..1, without dividing.
		/// </summary>
		private static bool IsInUnitRange(float numerator, float denominator)
		{
			if (denominator > 0f)
				return numerator >= 0f && numerator <= denominator;

			return numerator <= 0f && numerator >= denominator;
		}
	}
}
