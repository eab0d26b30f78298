using TordeRel;

/// <summary>
/// Holds the level's bridge as save data (the stored bridge).
/// </summary>
public class BridgeController : InitializationBehaviour
{
	private BridgeSaveData storedBridge = new BridgeSaveData();

	/// <summary>
	/// The current bridge; an empty one when nothing was built.
	/// </summary>
	public BridgeSaveData GetStoredBridgeForSerialization()
	{
		return storedBridge;
	}

	/// <summary>
	/// Replaces the current bridge with the given one.
	/// </summary>
	public void SetBridgeFromSaveData(BridgeSaveData bridgeSaveData)
	{
		storedBridge = bridgeSaveData;
		SetChanged();
	}
}
