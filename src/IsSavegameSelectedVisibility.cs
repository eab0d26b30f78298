/*
 * Shows its element when the browser reports the bound savegame entry as selected. The check
 * reruns only when the browser or the entry binding has changed.
 */
using TordeRel;
using System.Collections;

public class IsSavegameSelectedVisibility : Visibility
{
    private SavegameBrowser fileBrowser;

    [Injected]
    private IBinding<ISavegame> browserEntry;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out fileBrowser),
            GetService(out browserEntry));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(fileBrowser, browserEntry))
        {
            // IsSelected compares the entry by reference with the selection kept in Levels.
            SetVisible(fileBrowser.IsSelected(browserEntry.Data));
        }
    }
}
