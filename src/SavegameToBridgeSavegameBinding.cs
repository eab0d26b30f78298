/*
 * Narrows a bound savegame to BridgeSavegame. Any other savegame type throws InvalidCastException.
 */
using TordeRel;

public class SavegameToBridgeSavegameBinding : BindingToBinding<ISavegame, BridgeSavegame>
{
    protected override BridgeSavegame GetData( ISavegame savegame )
    {
        return (BridgeSavegame)savegame;
    }
}
