namespace TordeRel.Replay
{
	/// <summary>
	/// A recorded replay, as the recorder hands it out and the player and serializer take it.
	/// </summary>
	public interface IReplay
	{
	}
}
