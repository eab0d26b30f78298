/*
 * Rename dialog for replay savegames. When the bound replay changes, its current name is copied
 * into the editable name. Renaming writes the new name back to the replay and persists only the
 * storage metadata.
 */
using TordeRel;
using UnityEngine;

public class ReplaySavegameRenameDialog : SavegameRenameDialog
{
    [Injected]
    private IBinding<ReplaySavegame> replaySavegameBinding;
    private ReplaySavegameStorage replaySavegameStorage;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out replaySavegameBinding),
                GetService(out replaySavegameStorage));
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if(HasChanged(replaySavegameBinding)) {
            // Keeps the text field in step with whichever replay is selected.
            name.name = replaySavegameBinding.Data.name;
        }
    }
    protected override void RenameSavegame( string name )
    {
        replaySavegameBinding.Data.name = name;
        replaySavegameStorage.WriteSavegameMetaData();
    }
}
