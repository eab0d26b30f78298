using UnityEngine;

namespace TordeRel.Math
{
	public static class Vector3Helper
	{
		/// <summary>
		/// Largest absolute component, e.g. the scale factor for a sphere under a non-uniform scale.
		/// </summary>
		public static float GetMaximumAbsoluteComponent(Vector3 v)
		{
			return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z)));
		}
	}
}
