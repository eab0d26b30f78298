using UnityEngine;

namespace TordeRel.Math
{
	public static class ColorHelper
	{
		/// <summary>
		/// True if every component of a and b is approximately equal (Mathf.Approximately).
		/// </summary>
		public static bool Approximates(Color a, Color b)
		{
			return Mathf.Approximately(a.r, b.r) && Mathf.Approximately(a.g, b.g)
				&& Mathf.Approximately(a.b, b.b) && Mathf.Approximately(a.a, b.a);
		}
	}
}
