/*
 * Deletes the replay savegame held in the injected binding. It removes the savegame from its
 * level's list and from storage, rewrites the storage metadata, then clears the replay selection
 * in Levels.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplaySavegameDeleteDialog : SavegameDeleteDialog
{
    [Injected]
    private IBinding<ReplaySavegame> replaySavegameBinding;
    private ReplaySavegameStorage replaySavegameStorage;
    private Levels levels;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out replaySavegameBinding),
            GetService(out replaySavegameStorage),
            GetService(out levels));
    }

    protected override void DeleteSavegame()
    {
        var replaySavegame = replaySavegameBinding.Data;
        var level = replaySavegame.level;
        level.DeleteReplaySavegame(replaySavegame);
        replaySavegameStorage.DeleteSavegame(replaySavegame);
        replaySavegameStorage.WriteSavegameMetaData();
        // The selection is cleared so that the browser's IsSelected no longer matches the deleted
        // entry.
        levels.selectedReplaySavegame = null;
    }
}
