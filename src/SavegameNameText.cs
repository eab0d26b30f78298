/*
 * Shows the bound savegame's name, or n/a when nothing is bound.
 */
using TordeRel;

public class SavegameNameText : UIText<IBinding<ISavegame>>
{
    protected override string GetText(IBinding<ISavegame> savegameBinding)
    {
        return savegameBinding.IsBound ? savegameBinding.Data.name : "n/a";
    }
}
