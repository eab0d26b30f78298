/*
 * Loads the bound savegame through the browser, which then switches to its after-load state. A
 * click with nothing bound does nothing.
 */
using TordeRel;
using System.Collections;

public class SavegameBrowserLoadButton : Button
{
    private IBinding<ISavegame> savegameBinding;
    private SavegameBrowser fileBrowser;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out savegameBinding),
            GetService(out fileBrowser));
    }

    protected override void OnClicked()
    {
        if (savegameBinding.IsBound)
        {
            fileBrowser.Load(savegameBinding.Data);
        }
    }
}
