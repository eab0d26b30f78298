/*
 * A button that triggers the rename dialog's Rename, which renames the savegame and then switches
 * the dialog's layer state.
 */
using TordeRel;

public class SavegameRenameDialogRenameButton : Button
{
    private SavegameRenameDialog savegameRenameDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameRenameDialog));
    }

    protected override void OnClicked()
    {
        savegameRenameDialog.Rename();
    }
}
