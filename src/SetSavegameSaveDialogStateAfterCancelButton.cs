/*
 * Button that, on click, sets the after-cancel state of the save dialog looked up with the
 * configured name. It only changes the state a later cancel in that dialog uses, and navigates
 * nowhere itself.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class SetSavegameSaveDialogStateAfterCancelButton : Button
{
    [UnityEngine.SerializeField]
    private string savegameSaveDialogName;

    private SavegameSaveDialog savegameSaveDialog;

    [UnityEngine.SerializeField]
    private string state;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out savegameSaveDialog, savegameSaveDialogName));
    }

    protected override void OnClicked()
    {
        savegameSaveDialog.stateAfterCancel = state;
    }
}
