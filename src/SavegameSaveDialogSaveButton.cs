/*
 * A button that runs the save dialog's Save, which creates the savegame and then switches the
 * layer state.
 */
using TordeRel;

public class SavegameSaveDialogSaveButton : Button
{
    private SavegameSaveDialog savegameSaveDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameSaveDialog));
    }

    protected override void OnClicked()
    {
        savegameSaveDialog.Save() ;
    }
}
