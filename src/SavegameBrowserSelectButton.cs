/*
 * Clicking selects the bound savegame through the browser, which records it in the shared Levels
 * selection. Nothing is loaded, and no layer state changes.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavegameBrowserSelectButton : Button
{
    [Injected]
    private SavegameBrowser fileBrowser;

    [Injected]
    private IBinding<ISavegame> savegameBinding;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out fileBrowser),
            GetService(out savegameBinding));
    }

    protected override void OnClicked()
    {
        fileBrowser.SelectSavegame(savegameBinding.Data);
    }
}
