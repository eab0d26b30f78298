using System.Collections;
using TordeRel;

/// <summary>
/// Keeps one autosaved bridge per level: written when the player leaves the level, loaded when the
/// level starts again. A level loaded to watch a replay neither writes nor loads it, and a tutorial
/// that already loaded its default bridge keeps that one.
/// </summary>
public class AutomaticBridgeSavegameSaver : InitializationBehaviour
{
	private BridgeController bridgeController;
	private BridgeSavegameStorage bridgeSavegameStorage;
	private Levels levels;
	private LevelLoader levelLoader;
	private Tutorial tutorial;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out bridgeController),
			GetService(out bridgeSavegameStorage),
			GetService(out levels),
			GetService(out levelLoader),
			TryGetService(out tutorial)
		);

		LoadAutosave();
	}

	public void CreateAutosave()
	{
		if (levelLoader.levelLoadIntention != null)
		{
			return;
		}

		byte[] bytes;
		if (BridgeSerializer.SerializeBridge(out bytes, bridgeController.GetStoredBridgeForSerialization()))
		{
			BridgeSavegame autosave = levels.selectedLevel.GetOrCreateAutosaveBridgeSavegame();
			bridgeSavegameStorage.WriteSavegame(autosave, bytes);
			bridgeSavegameStorage.WriteSavegameMetaData();
		}
	}

	private void LoadAutosave()
	{
		BridgeSavegame autosave = levels.selectedLevel.autosaveBridgeSavegame;
		if (autosave == null || levelLoader.levelLoadIntention != null || (tutorial != null && tutorial.loadedBridgeSavegame))
		{
			return;
		}

		BridgeSaveData bridgeSaveData;
		if (BridgeSerializer.DeserializeBridge(bridgeSavegameStorage.LoadSavegame(autosave), out bridgeSaveData))
		{
			bridgeController.SetBridgeFromSaveData(bridgeSaveData);
		}
	}
}
