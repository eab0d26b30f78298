using System;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// Shows the property in the cheat GUI; a settable bool gets a toggle.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CheatGuiDisplayableAttribute : Attribute
	{
		public CheatGuiDisplayableAttribute()
		{
		}

		/// <summary>
		/// The callers pass two flags whose meaning is unknown; the cheat GUI lists every marked
		/// member, so they are not used.
		/// </summary>
		public CheatGuiDisplayableAttribute(bool flag1, bool flag2)
		{
		}
	}
}
