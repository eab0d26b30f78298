/*
 * Exposes only the selected level from Levels, as a one-item sequence.
 */
using TordeRel;
using System.Collections.Generic;

public class EnumerableSelectedLevelBinding : BindingToBinding<Levels, IEnumerable<Level>>
{
    protected override IEnumerable<Level> GetData(Levels levels)
    {
        yield return levels.selectedLevel;
    }
}
