using System;

public partial class BridgeLinkCounter
{
	/// <summary>
	/// Sets every link type's count to zero, so each type can be read directly.
	/// </summary>
	public void SetZero()
	{
		foreach (BridgeLinkType type in Enum.GetValues(typeof(BridgeLinkType)))
		{
			this[type] = 0;
		}
	}
}
