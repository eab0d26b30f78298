/*
 * True when any given level has at least one bridge savegame; false for an empty sequence.
 */
using TordeRel;
using System.Collections.Generic;
using System.Linq;

public class HasBridgeSavegamesBinding : HasSavegamesBinding
{
    protected override bool GetData(IEnumerable<Level> levels)
    {
        return levels.Any(l => l.bridgeSavegames.Count != 0);
    }
}
