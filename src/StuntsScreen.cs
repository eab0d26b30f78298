using UnityEngine;

/// <summary>
/// Screen helpers for the game's immediate-mode GUI.
/// </summary>
public static class StuntsScreen
{
	/// <summary>
	/// Horizontal scale of GUI sizes laid out for a screen 1024 pixels wide.
	/// </summary>
	public static float GetXFactor()
	{
		return Screen.width / 1024f;
	}
}
