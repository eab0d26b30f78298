/*
 * Fills this object's Text with the score requirement of the selected level, and refreshes it
 * whenever the level or the localizer changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TordeRel;

public class LevelObjectivesScoreText : InitializationBehaviour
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
			int requiredScore = selectedLevel.Data.configuration.requiredScore;
			// A positive requirement replaces {score} in the template, so 5000 puts "5000" in it.
			// Zero or a negative value gives an empty text.
			string scoreLabel = requiredScore > 0 ? localizer.Text ("LC_LevelObjectives_Score").Replace ("{score}", requiredScore.ToString ()) : string.Empty;

			this.objectives.text = scoreLabel;
		}
	}
}
