/*
 * Exposes the level list held by a Levels object as a binding.
 */
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class AllLevelsBinding: BindingToBinding<Levels, IEnumerable<Level>>
{
	protected override IEnumerable<Level> GetData(Levels levels)
	{
		return levels.levels;
	}
}
