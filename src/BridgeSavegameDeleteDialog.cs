/*
 * Deletes the bridge savegame held in the injected binding. It removes the savegame from its
 * level's list and from storage, rewrites the storage metadata, then clears the bridge selection
 * in Levels.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BridgeSavegameDeleteDialog : SavegameDeleteDialog
{
    [Injected]
    private IBinding<BridgeSavegame> bridgeSavegameBinding;
    private BridgeSavegameStorage bridgeSavegameStorage;
    private Levels levels;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out bridgeSavegameBinding),
            GetService(out bridgeSavegameStorage),
            GetService(out levels));
    }

    protected override void DeleteSavegame()
    {
        var bridgeSavegame = bridgeSavegameBinding.Data;
        var level = bridgeSavegame.level;
        level.DeleteBridgeSavegame(bridgeSavegame);
        bridgeSavegameStorage.DeleteSavegame(bridgeSavegame);
        bridgeSavegameStorage.WriteSavegameMetaData();
        // The selection is cleared so that the browser's IsSelected no longer matches the deleted
        // entry.
        levels.selectedBridgeSavegame = null;
    }
}
