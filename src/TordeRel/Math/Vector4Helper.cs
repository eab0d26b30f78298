using UnityEngine;

namespace TordeRel.Math
{
	public static class Vector4Helper
	{
		/// <summary>
		/// The x, y and z components; w is dropped.
		/// </summary>
		public static Vector3 XYZ(Vector4 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}
	}
}
