/// <summary>
/// Stores bridge payloads (BridgeSerializer format) under BridgeSavegames/.
/// </summary>
public class BridgeSavegameStorage : SavegameStorage<BridgeSavegame>
{
}
