/*
 * Exposes the rename dialog's Name object as a binding. It returns the same instance the dialog
 * reads when Rename runs.
 */
using TordeRel;

public class SavegameRenameDialogNameBinding : Binding<Name>
{
    private SavegameRenameDialog savegameRenameDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameRenameDialog));
    }

    protected override Name GetData()
    {
        return savegameRenameDialog.name;
    }
}
