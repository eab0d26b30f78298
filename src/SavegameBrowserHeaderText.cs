/*
 * Displays the browser's localized header, upper-cased with the current culture's ToUpper when
 * upperCase is set.
 */
using TordeRel;
using System;

public class SavegameBrowserHeaderText : UIText<SavegameBrowser>
{
    public bool upperCase;

    protected override string GetText(SavegameBrowser fileBrowser)
    {
        if (upperCase)
        {
            return fileBrowser.GetHeader().ToUpper();
        }
        else
	    {
            return fileBrowser.GetHeader();
        }
    }
}
