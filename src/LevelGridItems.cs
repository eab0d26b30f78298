/*
 * Passes a level sequence straight through as grid items, unchanged and unfiltered.
 */
using TordeRel;
using System.Collections.Generic;

public class LevelGridItems : GridItems<IEnumerable<Level>, Level>
{
    protected override IEnumerable<Level> GetItems(IEnumerable<Level> levels)
    {
        return levels;
    }
}
