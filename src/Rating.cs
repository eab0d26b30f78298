/*
 * At startup, opens RatingWindow in the Windows layer if the selected level's id appears in the
 * inspector list occurrances.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

public class Rating : InitializationBehaviour
{
	private LayerManager layerManager;
	private Levels levels;

	[SerializeField, Tooltip("Ids of the levels in which the rating dialog appears.")]
	private string[] occurrances;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx(),
            GetService(out layerManager),
            GetService(out levels)
		);

		// This check runs once, after the services arrive, so selecting a different level later
		// does not open the window.
		if (occurrances.Contains(levels.selectedLevel.configuration.id)) {
			layerManager.Set ("Windows", "RatingWindow");
		}
	}
}
