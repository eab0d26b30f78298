/*
 * Shows a check mark for one objective of the selected level, chosen by the objective field, once
 * the player's progress meets the level's requirement. It re-evaluates each time scoring, the
 * stunt scorer or the selected level changes. Score compares the total score, GreenStars and Flips
 * compare the stunt scorer's totals, each with >= against the configured requirement. ReachFinish
 * follows whether any last checkpoint has been passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TordeRel;

public class LevelObjectiveCheckMarkVisibility : Visibility
{
	public LevelObjectiveType objective;

	[Injected]
	Scoring scoring;
	[Injected]
	StuntScorer stuntScorer;
	[Injected]
	IBinding<Level> selectedLevel;

	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (
			base.AwakeEx (),
			GetService (out scoring),
			GetService (out selectedLevel),
			GetService (out stuntScorer));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (scoring, selectedLevel, stuntScorer)) {
			switch (this.objective) {
			case LevelObjectiveType.Score:
				// With a required score of 0, the >= test holds at once, so the mark is visible
				// from the start.
				SetVisible (scoring.totalScore >= this.selectedLevel.Data.configuration.requiredScore);
				break;
			case LevelObjectiveType.GreenStars:
				SetVisible (stuntScorer.totalGreenStars >= this.selectedLevel.Data.configuration.requiredGreenStars);
				break;
			case LevelObjectiveType.Flips:
				SetVisible (stuntScorer.totalFlips >= this.selectedLevel.Data.configuration.requiredFlips);
				break;
			case LevelObjectiveType.ReachFinish:
				SetVisible (scoring.isAnyLastCheckpointPassed);
				break;
			}
		}
	}

	public enum LevelObjectiveType
	{
		Score,
		GreenStars,
		Flips,
		ReachFinish
	}
}
