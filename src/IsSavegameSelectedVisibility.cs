using TordeRel;
using System.Collections;

/// <summary>
/// Shows its element when the bound entry is the browser's current selection.
/// </summary>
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

        // Only a change of the browser triggers a recheck; a change of the entry binding alone
        // does not.
        if (HasChanged(fileBrowser))
        {
            SetVisible(fileBrowser.IsSelected(browserEntry.Data));
        }
    }
}
