/*
 * Renames the bridge savegame held in the injected binding. Whenever the binding changes, the
 * inherited name field is prefilled with the savegame's current name. A rename sets the name on
 * the savegame object and then rewrites the storage metadata.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class BridgeSavegameRenameDialog : SavegameRenameDialog
{
    [Injected]
    private IBinding<BridgeSavegame> bridgeSavegame;

    private BridgeSavegameStorage bridgeSavegameStorage;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out bridgeSavegame), 
            GetService(out bridgeSavegameStorage));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(bridgeSavegame))
        {
            name.name = bridgeSavegame.Data.name;
        }
    }

    protected override void RenameSavegame(string name)
    {
        bridgeSavegame.Data.name = name;
        bridgeSavegameStorage.WriteSavegameMetaData();
    }
}
