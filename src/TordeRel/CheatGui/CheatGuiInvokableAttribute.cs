using System;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// Lists the method as a button in the cheat GUI; int parameters get text fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CheatGuiInvokableAttribute : Attribute
	{
		public CheatGuiInvokableAttribute()
		{
		}

		/// <summary>
		/// The callers pass two flags whose meaning is unknown; the cheat GUI lists every marked
		/// member, so they are not used.
		/// </summary>
		public CheatGuiInvokableAttribute(bool flag1, bool flag2)
		{
		}
	}
}
