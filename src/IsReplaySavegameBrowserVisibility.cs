/*
 * Shows its element only when the injected savegame browser is a ReplaySavegameBrowser. With any
 * other browser, such as the bridge one, the element is hidden; the check reruns on every service
 * change.
 */
using TordeRel;

public class IsReplaySavegameBrowserVisibility : Visibility
{
    [Injected]
    private SavegameBrowser savegameBrowser;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out savegameBrowser));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetVisible(savegameBrowser is ReplaySavegameBrowser);
    }
}
