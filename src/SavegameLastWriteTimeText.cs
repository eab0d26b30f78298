/*
 * Shows the bound savegame's last write time, converted to local time, as a short date, or n/a
 * when nothing is bound.
 */
using TordeRel;

public class SavegameLastWriteTimeText : UIText<IBinding<ISavegame>>
{
    protected override string GetText(IBinding<ISavegame> savegameBinding)
    {
        if (savegameBinding.IsBound)
        {
            return savegameBinding.Data.lastWriteTime.ToLocalTime().ToShortDateString();
        }
        else
	    {
            return "n/a";
        }
    }
}
