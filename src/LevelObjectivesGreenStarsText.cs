/*
 * Fills this object's Text with the green-stars requirement of the selected level, and refreshes
 * it whenever the level or the localizer changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TordeRel;

public class LevelObjectivesGreenStarsText : InitializationBehaviour
{
	Text objectives;
	IBinding<Level> selectedLevel;
	Localizer localizer;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out selectedLevel), GetService (out localizer));
		this.objectives = this.GetComponent<Text> ();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (selectedLevel, localizer)) {
			int requiredGreenStars = selectedLevel.Data.configuration.requiredGreenStars;

			string starsLabel = string.Empty;

			// A requirement of 1 uses the singular text. Above 1, the plural template has {stars}
			// replaced. The two checks are mutually exclusive, and zero or a negative value leaves
			// the text empty.
			if (requiredGreenStars == 1) {
				starsLabel = localizer.Text ("LC_LevelObjectives_SingleStar");
			}

			if (requiredGreenStars > 1) {
				starsLabel = localizer.Text ("LC_LevelObjectives_Stars").Replace ("{stars}", requiredGreenStars.ToString ());
			}

			this.objectives.text = starsLabel;
		}
	}
}
