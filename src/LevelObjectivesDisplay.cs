/*
 * Turns the objective rows on or off whenever the selected level changes, based on its configured
 * requirements. The reach-finish row is shown in both branches. The green-stars, score and flips
 * rows each appear only when their requirement is above zero, so a level with no positive
 * requirement shows the reach-finish row alone.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class LevelObjectivesDisplay : InitializationBehaviour
{
	public GameObject greenStarsObjective;
	public GameObject scoreObjective;
	public GameObject reachFinishObjective;
	public GameObject flipsObjective;

	IBinding<Level> selectedLevel;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out selectedLevel));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (selectedLevel)) {

			int requiredGreenStars = selectedLevel.Data.configuration.requiredGreenStars;
			int requiredScore = selectedLevel.Data.configuration.requiredScore;
			int requiredFlips = selectedLevel.Data.configuration.requiredFlips;

			// Requirements are counted as present only when above zero. Values of 0, 0 and -1 all
			// take this branch.
			if ((requiredGreenStars <= 0) && (requiredScore <= 0) && (requiredFlips <= 0)) {
				this.reachFinishObjective.SetActive(true);
				this.greenStarsObjective.SetActive (false);
				this.scoreObjective.SetActive (false);
				this.flipsObjective.SetActive(false);
			} else {
				// The reach-finish row stays visible even when other objectives exist.
				this.reachFinishObjective.SetActive(true);
				
				if (requiredGreenStars > 0) {
					this.greenStarsObjective.SetActive(true);
				} else {
					this.greenStarsObjective.SetActive (false);
				}
				
				if (requiredScore > 0) {
					this.scoreObjective.SetActive(true);
				} else {
					this.scoreObjective.SetActive (false);
				}
				
				if (requiredFlips > 0) {
					this.flipsObjective.SetActive (true);
				} else {
					this.flipsObjective.SetActive (false);
				}
			}
		}
	}
}
