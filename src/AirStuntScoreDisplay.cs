/*
 * Shows air-stunt scoring on UI text. While stunts are queued it shows a running total and a popup
 * naming the latest stunt; on success it shows the banked score counting down to zero; on failure
 * it shows the lost score for one second. Once the services resolve in AwakeEx, it subscribes to
 * the stunt scorer's three events and to vehicle spawns, and starts with all texts hidden. The
 * handlers share the Invoke hide timers and the countdown coroutine, and each cancels what an
 * earlier one scheduled so a stale timer cannot hide newer text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TordeRel;

public class AirStuntScoreDisplay : InitializationBehaviour
{
	public Text accumulatedScoreText;
	public Text successScoreText;
	public Text failScoreText;
	public Text stuntPopupText;

	StuntScorer stuntScorer;
	Vehicles vehicles;
	Localizer localizer;

	/// <summary>
	/// displayedSuccessScore is what successScoreText shows during the countdown, and
	/// targetSuccessScore is where the countdown stops; AirStuntsSucceeded sets the target to zero.
	/// </summary>
	int displayedSuccessScore = 0;
	int targetSuccessScore = 0;

	protected override IEnumerable AwakeEx ()
	{
		// The subscriptions must come after WaitAll, because stuntScorer and vehicles are only
		// assigned once their services resolve.
		yield return WaitAll (base.AwakeEx (), GetService (out stuntScorer), GetService (out vehicles), GetService (out localizer));
		
		stuntScorer.AirStuntQueued += this.AirStuntQueued;
		stuntScorer.AirStuntsFailed += this.AirStuntsFailed;
		stuntScorer.AirStuntsSucceeded += this.AirStuntsSucceeded;

		this.accumulatedScoreText.text = string.Empty;
		this.HideAccumulatedScoreText ();
		this.HidePopupText ();
		
		this.vehicles.VehiclesSpawned += OnVehiclesSpawned;
	}

	void AirStuntsSucceeded (int score)
	{
		this.successScoreText.gameObject.SetActive (true);
		this.accumulatedScoreText.gameObject.SetActive (false);
		this.failScoreText.gameObject.SetActive (false);
		
		// The countdown starts at the banked score. StopAllCoroutines ends any countdown from an
		// earlier success, so two coroutines never decrement the same field.
		this.targetSuccessScore = 0;
		this.displayedSuccessScore = score;
		this.successScoreText.text = this.displayedSuccessScore.ToString ();
		
		this.StopAllCoroutines ();
		this.StartCoroutine (this.TweenSuccessScore ());
	}

	IEnumerable TweenSuccessScore ()
	{
		yield return new WaitForSeconds (0.5f);

		// The step is a tenth of the starting score, but at least 1. From 250 the text shows 225,
		// 200, ... 0, one tick every 0.05 s after a half-second hold. From 5 the step is 1, so it
		// takes five ticks.
		int step = Mathf.Max (1, this.displayedSuccessScore / 10);
		
		while (this.displayedSuccessScore > this.targetSuccessScore) {
			this.displayedSuccessScore -= step;
			
			// This clamp makes an uneven last step land on the target. From 27 the step is 2, so
			// the text runs 25, 23, ... 1, and the next value of -1 is clamped to 0.
			if (this.displayedSuccessScore < this.targetSuccessScore) {
				this.displayedSuccessScore = this.targetSuccessScore;
			}
			
			this.successScoreText.text = this.displayedSuccessScore.ToString ();
			
			yield return new WaitForSeconds (0.05f);
		}
		
		// Once the count reaches zero, the success text is hidden together with the other two
		// texts.
		this.HideAccumulatedScoreText ();
	}

	void HideAccumulatedScoreText ()
	{
		this.accumulatedScoreText.gameObject.SetActive (false);
		this.failScoreText.gameObject.SetActive (false);
		this.successScoreText.gameObject.SetActive (false);
	}

	void AirStuntsFailed (int score)
	{
		this.successScoreText.gameObject.SetActive (false);
		this.accumulatedScoreText.gameObject.SetActive (false);
		this.failScoreText.gameObject.SetActive (true);
		
		this.failScoreText.text = score.ToString ();

		// The one-second hide is restarted, so after repeated failures the text stays up for one
		// second after the latest one.
		this.CancelInvoke ("HideAccumulatedScoreText");
		this.Invoke ("HideAccumulatedScoreText", 1.0f);
	}

	void AirStuntQueued (AirStunt airStunt)
	{
		// A new queued stunt cancels the pending hide from an earlier fail and the countdown of an
		// earlier success, so the running total is not hidden mid-combo.
		this.CancelInvoke ("HideAccumulatedScoreText");
		this.StopAllCoroutines ();

		this.failScoreText.gameObject.SetActive (false);
		this.successScoreText.gameObject.SetActive (false);
		this.accumulatedScoreText.gameObject.SetActive (true);

		// The total comes from the scorer's queuedAirStuntsScore rather than being summed here.
		this.accumulatedScoreText.text = this.stuntScorer.queuedAirStuntsScore.ToString ();
		this.stuntPopupText.gameObject.SetActive (true);
		this.stuntPopupText.animation.Play ();
		// The popup shows the localized stunt name, then " +" and the stunt's own points.
		this.stuntPopupText.text = this.GetName (airStunt) + " +" + airStunt.score;

		this.CancelInvoke ("HidePopupText");
		// Restarting the two-second timer keeps the popup visible for two seconds after the most
		// recently queued stunt.
		this.Invoke ("HidePopupText", 2.0f);
	}

	string GetName (AirStunt airStunt)
	{
		// For air time, {seconds} in the seconds template is replaced by the time value, then a
		// space and the air-time text are appended. Any stunt type not matched below returns
		// "n/a".
		if (airStunt is AirTime) {
			int airTime = (airStunt as AirTime).time;
			return this.localizer.Text ("LC_BuildMode_Seconds").Replace ("{seconds}", airTime.ToString ()) + " " + this.localizer.Text ("LC_BuildMode_AirTime");
		}

		if (airStunt is Frontflip) {
			return this.localizer.Text ("LC_BuildMode_FrontFlip");
		}

		if (airStunt is Backflip) {
			return this.localizer.Text ("LC_BuildMode_BackFlip");
		}

		return "n/a";
	}

	void HidePopupText ()
	{
		this.stuntPopupText.gameObject.SetActive (false);
	}

	void OnVehiclesSpawned (System.Collections.Generic.List<Vehicle> vehicles)
	{
		// Pending hides are cancelled before hiding now, so no timer set before the spawn fires
		// afterwards.
		this.CancelInvoke ("HideAccumulatedScoreText");
		this.CancelInvoke ("HidePopupText");

		this.HidePopupText ();
		this.HideAccumulatedScoreText ();
	}
}
