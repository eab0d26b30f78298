/*
 * Exposes a bound BridgeSavegame as an ISavegame binding by returning the same object unchanged.
 */
using TordeRel;

public class BridgeSavegameToSavegameBinding : BindingToBinding<BridgeSavegame, ISavegame>
{
    protected override ISavegame GetData (BridgeSavegame bridgeSavegame)
    {
        return bridgeSavegame;
    }
}
