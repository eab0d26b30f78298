/*
 * Delete button that forwards its click to the dialog's Delete, which removes the savegame first
 * and then switches to the after-delete state.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavegameDeleteDialogDeleteButton : Button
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
        savegameDeleteDialog.Delete();
    }
}
