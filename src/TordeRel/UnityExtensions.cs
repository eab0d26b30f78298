using UnityEngine;

namespace TordeRel
{
	public static class UnityExtensions
	{
		/// <summary>
		/// True on the platforms other than Android and iOS, where a mouse is the pointer.
		/// </summary>
		public static bool IsPlatformWithMouse()
		{
			return PlatformHelper.GetPlatform(Application.platform) == PlatformHelper.Platform.Other;
		}

		/// <summary>
		/// Projection of v onto the direction of onNormal, which need not be normalized. A zero
		/// onNormal gives zero.
		/// </summary>
		public static Vector2 Vector2Project(Vector2 v, Vector2 onNormal)
		{
			return Vector3.Project(v, onNormal);
		}
	}
}
