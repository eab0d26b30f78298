/*
 * Button that, on click, sets the after-back state of the savegame browser looked up with the
 * configured name. It only changes where that browser's later back action goes, and navigates
 * nowhere itself.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class SetSavegameBrowserStateAfterBackButton : Button
{
    [UnityEngine.SerializeField]
    private string savegameBrowserName;

    private SavegameBrowser savegameBrowser;

    [UnityEngine.SerializeField]
    private string state;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out savegameBrowser, savegameBrowserName));
    }

    protected override void OnClicked()
    {
        savegameBrowser.stateAfterBackButton = state;
    }
}
