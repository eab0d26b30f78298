using UnityEngine;

namespace TordeRel
{
	public static class DebugHelper
	{
		/// <summary>
		/// Draws a cross of the given width in the x-y plane, centered on position, for one frame.
		/// </summary>
		public static void DrawX(Vector3 position, float size, Color color)
		{
			float half = size * 0.5f;
			Debug.DrawLine(position + new Vector3(-half, -half, 0f), position + new Vector3(half, half, 0f), color);
			Debug.DrawLine(position + new Vector3(-half, half, 0f), position + new Vector3(half, -half, 0f), color);
		}
	}
}
