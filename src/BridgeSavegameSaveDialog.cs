/*
 * Saves the current bridge construction as a named savegame. The stored bridge is serialized to
 * bytes, a savegame entry is created on the current level, and then the bytes and the storage
 * metadata are written.
 */
using TordeRel;

public class BridgeSavegameSaveDialog : SavegameSaveDialog
{
    private BridgeSavegameStorage bridgeSavegameStorage;
    private BridgeController bridgeController;
    [Injected]
    private IBinding<Level> level;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out level),
                GetService(out bridgeSavegameStorage),
                GetService(out bridgeController))  ;
    }

    protected override void CreateNewSavegame( string name )
    {
        byte[] serializedBridge ;
        // When serialization fails, nothing is created or written, so no empty entry appears. The
        // base Save still switches the layer state afterwards.
        if(BridgeSerializer.SerializeBridge(out serializedBridge, bridgeController.GetStoredBridgeForSerialization())) {
            BridgeSavegame bridgeSavegame = level.Data.CreateBridgeSavegame(name) ;
            bridgeSavegameStorage.WriteSavegame(bridgeSavegame, serializedBridge) ;
            bridgeSavegameStorage.WriteSavegameMetaData() ;
        }
    }

    public override string GetHeader()
    {
        return localizer.Text("LC_SaveConstruction_Header");
    }

    public override string GetNameLocalizationKey()
    {
        return "LC_SaveConstruction_FilePrefix" ;
    }
}
