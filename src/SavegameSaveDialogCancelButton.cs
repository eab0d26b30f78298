/*
 * A button that cancels the save dialog. It switches the layer to the cancel state without saving.
 */
using TordeRel;

public class SavegameSaveDialogCancelButton : Button
{
    private SavegameSaveDialog savegameSaveDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out savegameSaveDialog));
    }

    protected override void OnClicked()
    {
        savegameSaveDialog.Cancel() ;
    }
}
