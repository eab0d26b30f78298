/*
 * Cancel button that forwards its click to the dialog's Cancel, which switches to the after-cancel
 * state without deleting anything.
 */
using TordeRel;
using System.Collections;

public class SavegameDeleteDialogCancelButton : Button
{
    private SavegameDeleteDialog savegameDeleteDialog;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out savegameDeleteDialog));
    }

    protected override void OnClicked()
    {
        savegameDeleteDialog.Cancel();
    }
}
