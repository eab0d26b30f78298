using TordeRel;

/// <summary>
/// Forwards a click to Cancel on the save dialog.
/// </summary>
public class SavegameSaveDialogCancelButton : Button
{
    private SavegameSaveDialog saveBrowserEntryDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out saveBrowserEntryDialog));
    }

    protected override void OnClicked()
    {
        saveBrowserEntryDialog.Cancel() ;
    }
}
