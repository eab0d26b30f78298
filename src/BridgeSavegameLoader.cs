/*
 * Loads a bridge savegame by reading its data from storage, deserializing it into bridge save data
 * and applying that to the bridge controller. When deserialization fails, the bridge and the state
 * are left untouched.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BridgeSavegameLoader : InitializationBehaviour, ISavegameLoader
{
    private BridgeSavegameStorage bridgeSavegameStorage;
    private BridgeController bridgeController;
    private LevelStateMachine levelStateMachine;

    void ISavegameLoader.Load(ISavegame savegame)
    {
        var data = bridgeSavegameStorage.LoadSavegame((BridgeSavegame)savegame);
        BridgeSaveData bridgeSaveData;
        if (BridgeSerializer.DeserializeBridge(data, out bridgeSaveData))
	    {
            bridgeController.SetBridgeFromSaveData(bridgeSaveData);

		    // Only when the machine is already in Drive is the state assigned again, with the same
		    // value; in any other state it is left as is.
		    if (levelStateMachine.state == LevelState.Drive)
		    {
                levelStateMachine.state = LevelState.Drive;
            }
        }
    }

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out bridgeSavegameStorage),
            GetService(out bridgeController),
            GetService(out levelStateMachine));
    }
}
