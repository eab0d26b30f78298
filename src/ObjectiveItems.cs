/*
 * Supplies a level's objectives as the items of a grid.
 */
using System.Collections.Generic;

public class ObjectiveItems : GridItems<Level, IObjective>
{
    protected override IEnumerable<IObjective> GetItems(Level level) {
        return level.objectives;
    }
}
