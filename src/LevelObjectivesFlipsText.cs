/*
 * Fills this object's Text with the flips requirement of the selected level, and refreshes it
 * whenever the level or the localizer changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TordeRel;

public class LevelObjectivesFlipsText : InitializationBehaviour
{
	Text objectives;
	Localizer localizer;
	IBinding<Level> selectedLevel;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out selectedLevel), GetService (out localizer));
		this.objectives = this.GetComponent<Text> ();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (selectedLevel, localizer)) {
			int requiredFlips = selectedLevel.Data.configuration.requiredFlips;

			string flipLabel = string.Empty;

			// A requirement of 1 uses the singular text. Above 1, the plural template has {flips}
			// replaced, so 3 puts "3" in the template. Zero or a negative value leaves the text
			// empty.
			if (requiredFlips == 1) {
				flipLabel = localizer.Text ("LC_LevelObjectives_SingleFlip");
			} else if (requiredFlips > 1) {
				flipLabel = localizer.Text ("LC_LevelObjectives_Flips").Replace ("{flips}", requiredFlips.ToString ());
			}

			this.objectives.text = flipLabel;
		}
	}
}
