using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;

public class LevelsWithReplaySavegamesBinding : BindingToBinding<Levels, IEnumerable<Level>>
{
	/// <summary>
	/// Gets the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="levels">Levels.</param>
	protected override System.Collections.Generic.IEnumerable<Level> GetData(Levels levels)
	{
		// Where is deferred: the filter runs each time the result is enumerated, so it reflects
		// the current savegame counts.
		return levels.levels.Where (l => l.replaySavegames.Count > 0);
	}
}
