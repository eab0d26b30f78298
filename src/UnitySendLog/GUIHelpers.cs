/*
 * Extension methods that convert touch positions to GUI coordinates and scale touch movement to
 * the frame time.
 */
using UnityEngine;

namespace UnitySendLog
{
	/// <summary>
	/// Some general GUI-related helpers for touch input.
	/// </summary>
    public static class GUIHelpers
    {
        public static Vector2 GetGUIPosition(this Touch aTouch)
        {
            Vector2 pos = aTouch.position;
            // Flips y, because touch positions start at the bottom of the screen and GUI positions
            // start at the top.
            pos.y = Screen.height - pos.y;
            return pos;
        }

        public static Vector2 FixedTouchDelta(this Touch aTouch)
        {
            float scale = Time.deltaTime / aTouch.deltaTime;
            // A zero touch deltaTime makes the ratio infinite or NaN, so the raw delta is used
            // instead.
            if (scale == 0 || float.IsNaN(scale) || float.IsInfinity(scale))
            {
                scale = 1;
            }
            return aTouch.deltaPosition * scale;
        }
    }
}
