/*
 * Builds one multi-line summary of the selected level's objectives: the stars, score and flips
 * lines in that order, each only when its requirement is positive. When no requirement is
 * positive, it shows the finish text instead. The summary is rebuilt each time the level or the
 * localizer changes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;

using TordeRel;
public class LevelObjectivesText : InitializationBehaviour
{
	Text objectives;
	IBinding<Level> selectedLevel;
	Localizer localizer;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out selectedLevel), GetService (out localizer));
		this.objectives = this.GetComponent<Text>();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (selectedLevel, localizer)) {
			int requiredGreenStars = selectedLevel.Data.configuration.requiredGreenStars;
			int requiredScore = selectedLevel.Data.configuration.requiredScore;
			int requiredFlips = selectedLevel.Data.configuration.requiredFlips;

			string starLabel = string.Empty;

			if (requiredGreenStars == 1) {
				// The star and score lines end with a newline, but the flips line does not. With
				// stars 2, score 0 and flips 1, the text is the stars line, a line break, then the
				// single-flip line.
				starLabel = localizer.Text("LC_LevelObjectives_SingleStar") + "\n";
			}

			if (requiredGreenStars > 1) {
				starLabel = localizer.Text ("LC_LevelObjectives_Stars").Replace("{stars}", requiredGreenStars.ToString()) + "\n";
			}

			string scoreLabel = requiredScore > 0 ? localizer.Text("LC_LevelObjectives_Score").Replace("{score}", requiredScore.ToString()) + "\n" : string.Empty;

			string flipLabel = string.Empty;

			if (requiredFlips == 1) {
				flipLabel = localizer.Text ("LC_LevelObjectives_SingleFlip");
			}
			else if (requiredFlips > 1) {
				flipLabel = localizer.Text ("LC_LevelObjectives_Flips").Replace("{flips}", requiredFlips.ToString());
			}

			// This is the same test under which all three labels stay empty, so the finish text
			// never appears alongside another objective.
			if ((requiredGreenStars <= 0) && (requiredScore <= 0) && (requiredFlips <= 0)) {
				this.objectives.text = localizer.Text("LC_LevelObjectives_Finish");
			} else {
				this.objectives.text = starLabel + scoreLabel + flipLabel;
			}
		}
	}
}
