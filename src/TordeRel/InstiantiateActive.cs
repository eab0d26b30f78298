namespace TordeRel
{
	/// <summary>
	/// Active state of a new instance made by GameObjectHelper.Instantiate (the spelling is kept
	/// as the callers use it).
	/// </summary>
	public enum InstiantiateActive
	{
		/// <summary>Keeps the active state of the original.</summary>
		AsOriginal,
		AlwaysActivate,
		AlwaysDeactivate
	}
}
