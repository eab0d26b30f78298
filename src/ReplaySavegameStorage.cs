/// <summary>
/// Stores replay payloads (IReplaySerializer format) under ReplaySavegames/.
/// </summary>
public class ReplaySavegameStorage : SavegameStorage<ReplaySavegame>
{
}
