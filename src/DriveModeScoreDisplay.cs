/*
 * Shows the drive-mode score, counting up toward Scoring.driveModeScore whenever any of the four
 * scoring services reports a change. Increases run as a tweening coroutine after a half-second
 * pause, while decreases and SetScore jump straight to the new value. displayedScore and
 * targetScore are shared by OnServiceChanged, SetScore and the tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using TordeRel;

public class DriveModeScoreDisplay : InitializationBehaviour
{
	int displayedScore;
	int targetScore;

	public Text scoreText;

	DestructionScorer destructionScorer;
	StuntScorer stuntsScorer;
	UnlockItemScorer unlockItemScorer;

	Scoring scoring;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (),
			GetService (out destructionScorer),
			GetService (out stuntsScorer),
			GetService (out unlockItemScorer),
			GetService (out scoring));

		this.displayedScore = 0;
		this.targetScore = 0;
		this.SetText ();
	}

	public void SetScore (int score)
	{
		// Stopping the tween first keeps it from climbing on from the value set here.
		this.StopAllCoroutines ();
		this.displayedScore = score;
		this.targetScore = score;
		this.SetText ();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged(destructionScorer, stuntsScorer, unlockItemScorer, scoring)) {

			this.targetScore = this.scoring.driveModeScore;

			if (this.targetScore > this.displayedScore) {
				this.StopAllCoroutines ();
				// Each further increase restarts the tween, so the step is recomputed from the new
				// gap.
				this.StartCoroutine (this.TweenScore ());
			} else if (this.targetScore < this.displayedScore) {
				this.displayedScore = this.targetScore;
				this.SetText ();
			}
		}
	}

	IEnumerable TweenScore ()
	{
		yield return new WaitForSeconds (0.5f);

		// The step is a tenth of the gap, but at least 1. From 0 to 340 the step is 34, giving ten
		// ticks 0.05 s apart; a gap of 7 uses step 1.
		int step = Mathf.Max (1, (this.targetScore - this.displayedScore) / 10);
		
		while (this.displayedScore < this.targetScore) {
			this.displayedScore += step;
			
			// This clamp makes an uneven last step land on the target. From 0 to 25 the step is 2,
			// so the count runs 2, 4, ... 24, and the next value of 26 is clamped to 25.
			if (this.displayedScore > this.targetScore) {
				this.displayedScore = this.targetScore;
			}

			this.SetText ();
			
			yield return new WaitForSeconds (0.05f);
		}
	}

	void SetText ()
	{
		this.scoreText.text = this.displayedScore.ToString ();
	}
}
