/*
 * Narrows a bound savegame to ReplaySavegame. A null savegame passes through as null.
 */
using TordeRel;

public class SavegameToReplaySavegameBinding : BindingToBinding<ISavegame, ReplaySavegame>
{
    protected override ReplaySavegame GetData( ISavegame savegame )
{
        return (ReplaySavegame)savegame;
    }
}
