using UnityEngine;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// Hands out consecutive full-width rows of the cheat GUI, top to bottom.
	/// </summary>
	public struct Cursor
	{
		private readonly float x;
		private readonly float width;
		private float y;

		public Cursor(float x, float y, float width)
		{
			this.x = x;
			this.y = y;
			this.width = width;
		}

		/// <summary>
		/// The next row of the given height; the cursor moves below it.
		/// </summary>
		public Rect Allocate(float height)
		{
			var rect = new Rect(x, y, width, height);
			y += height;
			return rect;
		}
	}
}
