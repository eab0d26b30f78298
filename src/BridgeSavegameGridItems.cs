/*
 * Feeds a grid with a level's bridge savegames, upcast to ISavegame for the shared savegame grid
 * types.
 */
using TordeRel;
using System.Collections.Generic;
using System.Linq;

public class BridgeSavegameGridItems : GridItems<Level, ISavegame>
{
    protected override IEnumerable<ISavegame> GetItems(Level level)
    {
        return level.bridgeSavegames.Cast<ISavegame>();
    }
}
