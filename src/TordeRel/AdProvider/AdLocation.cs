namespace TordeRel.AdProvider
{
	/// <summary>
	/// Where in the game an ad is requested.
	/// </summary>
	public enum AdLocation
	{
		LevelStart,
		LevelFinished,
		Custom2
	}
}
