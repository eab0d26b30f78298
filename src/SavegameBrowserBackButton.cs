/*
 * Back button that calls the browser's Exit, which sets the browser's layer to the state
 * configured for the back action.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavegameBrowserBackButton : Button
{
    private SavegameBrowser browser;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out browser));
    }

    protected override void OnClicked()
    {
        browser.Exit();
    }
}
