using TordeRel;

/// <summary>
/// Forwards a click to Save.
/// </summary>
public class SavegameSaveDialogSaveButton : Button
{
    private SavegameSaveDialog saveBrowserEntryDialog;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
                GetService(out saveBrowserEntryDialog));
    }

    protected override void OnClicked()
    {
        saveBrowserEntryDialog.Save() ;
    }
}
