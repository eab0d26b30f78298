using System;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// Marks a method "Cursor M(Cursor cursor)" that draws its own rows in the cheat GUI, taking
	/// them from the cursor and returning it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CheatGuiCustomContentAttribute : Attribute
	{
	}
}
