/*
 * Exposes a bound ReplaySavegame as an ISavegame binding by returning the same object unchanged.
 */
using TordeRel;

public class ReplaySavegameToSavegameBinding : BindingToBinding<ReplaySavegame, ISavegame>
{
    protected override ISavegame GetData (ReplaySavegame replaySavegame)
    {
        return replaySavegame;
    }
}
