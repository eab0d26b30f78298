/*
 * True when any given level has at least one replay savegame; false for an empty sequence.
 */
using TordeRel;
using System.Collections.Generic;
using System.Linq;

public class HasReplaySavegamesBinding : HasSavegamesBinding
{
    protected override bool GetData(IEnumerable<Level> levels)
    {
        return levels.Any(l => l.replaySavegames.Count != 0);
    }
}
