/*
 * Shows the browser's localized message for an empty savegame list.
 */
using TordeRel;

public class SavegameBrowserNoSavegamesAvailableText : UIText<SavegameBrowser>
{
    protected override string GetText(SavegameBrowser fileBrowser)
    {
        return fileBrowser.GetNoSavegamesAvailableMessage();
    }
}
