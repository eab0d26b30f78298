namespace TordeRel.Replay
{
	/// <summary>
	/// Turns a replay into bytes for a savegame and back.
	/// </summary>
	public interface IReplaySerializer
	{
		byte[] Serialize(IReplay replay);
		IReplay Deserialize(byte[] bytes);
	}
}
