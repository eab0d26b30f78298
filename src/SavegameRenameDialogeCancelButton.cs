/*
 * A button that cancels the rename dialog. It switches the layer to the cancel state without
 * changing the savegame.
 */
using TordeRel;

public class SavegameRenameDialogeCancelButton : Button
{
    private SavegameRenameDialog savegameRenameDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameRenameDialog));
    }

    protected override void OnClicked()
    {
        savegameRenameDialog.Cancel() ;
    }
}
