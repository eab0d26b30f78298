/*
 * Holds the per-category scores shown on the level finish screen and animates them counting up
 * from zero. When the level state machine enters LevelFinish from a state other than Replay or
 * LevelFinishReplay, a coroutine counts flips, air time, green stars, destruction and total score
 * in that order, each in steps with sounds, then after one more second stops replay and video
 * recording. Each displayed change calls SetChanged so dependent texts refresh, and disabling
 * jumps every value to its final score.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

/// <summary>
/// Score display.
/// </summary>
public class LevelFinishScoreDisplay : InitializationBehaviour 
{
    /// <summary>
    /// Set only inside this class; the score text components read these five values.
    /// </summary>
    public int totalScore
    {
        get;
		private set;
    }

	public int totalFlipsScore
	{
		get;
		private set;
	}

	public int totalAirTimeScore
	{
		get;
		private set;
	}

    public int totalGreenStarsScore
    {
        get;
		private set;
    }

    public int totalDestructionScore
    {
        get;
		private set;
    }

    private LevelStateMachine levelStateMachine;
    private Scoring scoring;
    private StuntScorer stuntScorer;
    private DestructionScorer destructionScorer;
	/// <summary>
	/// Remembers the last state seen so a LevelFinish reached by leaving a replay does not restart
	/// the count-up.
	/// </summary>
	private LevelState previousLevelState;
    private Levels levels;
	private ReplayRecording replayRecording;
	private VideoSharing videoSharing;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
		previousLevelState = LevelState.StartBuild;

        return WaitAll(
            base.AwakeEx(),
            GetService<LevelStateMachine>(out levelStateMachine),
            GetService<StuntScorer>(out stuntScorer),
            GetService<DestructionScorer>(out destructionScorer),
            GetService<Scoring>(out scoring),
            GetService<Levels>(out levels),
			GetService<ReplayRecording>(out replayRecording),
			GetService<VideoSharing>(out videoSharing)
        );
    }

	/// <summary>
	/// Raises the disable ex event.
	/// </summary>
	protected override void OnDisableEx ()
	{
		base.OnDisableEx ();

		if (AudioController.IsPlaying ("CountScore")) 
		{
			AudioController.Stop ("CountScore");
		}

		// Disabling mid-animation stops the count sound and skips to the final numbers, so the
		// properties never stay partly counted.
		totalAirTimeScore = stuntScorer.totalAirtimeScore;
		totalFlipsScore = stuntScorer.totalFlipsScore;
		totalDestructionScore = destructionScorer.GetTotalDestructionScore(levels.selectedLevel.configuration.budget);
		totalGreenStarsScore = stuntScorer.totalStarsScore;
		totalScore = scoring.totalScore;

		SetChanged ();
	}

    /// <summary>
    /// Raises the service changed event.
    /// </summary>
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(levelStateMachine))
        {
            // Entering LevelFinish straight from Replay or LevelFinishReplay skips the count-up,
            // so the already counted scores are kept.
            if(levelStateMachine.state == LevelState.LevelFinish
				&& previousLevelState != LevelState.Replay
				&& previousLevelState != LevelState.LevelFinishReplay)
            {
                totalScore = scoring.totalScore;

                StartCoroutine(CountUpScore());
            }

			// Updated on every state-machine change, not only on LevelFinish, so the replay check
			// sees the immediately preceding state.
			previousLevelState = levelStateMachine.state;
        }
    }

	private void SetFlipsScore(int score)
	{
		totalFlipsScore = score;
	}

	private void SetAirTimeScore(int score)
	{
		totalAirTimeScore = score;
	}

    private void SetGreenStarsScore(int score)
    {
        totalGreenStarsScore = score;
    }

    private void SetDestructionScore(int score)
    {
        totalDestructionScore = score;
    }

    private void SetTotalScore(int score)
    {
        totalScore = score;
    }

    /// <summary>
    /// Raises the count up score event.
    /// </summary>
    private IEnumerable CountUpScore()
    {
        // All values start at zero; a category whose final score is zero is skipped below and
        // stays at zero.
        totalScore = 0;
		totalFlipsScore = 0;
		totalAirTimeScore = 0;
        totalDestructionScore = 0;
        totalGreenStarsScore = 0;

        // Ten steps of 0.05 s take about half a second per category, followed by a 0.25 s pause.
        float timePerStep = 0.05f;
        float pauseBetweenCounts = 0.25f;
        int steps = 10;

        yield return null;

		// Each block runs only for a positive score; waits use unscaled time, so they still
		// advance when Time.timeScale is zero.
		if(stuntScorer.totalFlipsScore > 0)
        {
            AudioController.Play("CountScore");
			yield return StartCoroutine(CountScore(stuntScorer.totalFlipsScore, steps, timePerStep, SetFlipsScore));

            AudioController.Stop("CountScore");

            AudioController.Play("CountScoreFinished");
            yield return StartCoroutine(WaitForUnscaledSeconds(pauseBetweenCounts));
        }

		if(stuntScorer.totalAirtimeScore > 0)
		{
			AudioController.Play("CountScore");
			yield return StartCoroutine(CountScore(stuntScorer.totalAirtimeScore, steps, timePerStep, SetAirTimeScore));

			AudioController.Stop("CountScore");

			AudioController.Play("CountScoreFinished");
			yield return StartCoroutine(WaitForUnscaledSeconds(pauseBetweenCounts));
		}

        if (stuntScorer.totalStarsScore > 0)
        {
            AudioController.Play("CountScore");
            yield return StartCoroutine(CountScore(stuntScorer.totalStarsScore, steps, timePerStep, SetGreenStarsScore));

            AudioController.Stop("CountScore");

            AudioController.Play("CountScoreFinished");
            yield return StartCoroutine(WaitForUnscaledSeconds(pauseBetweenCounts));
        }

        if (destructionScorer.GetTotalDestructionScore(levels.selectedLevel.configuration.budget) > 0)
        {
            AudioController.Play("CountScore");
            yield return StartCoroutine(CountScore(destructionScorer.GetTotalDestructionScore(levels.selectedLevel.configuration.budget), steps, timePerStep, SetDestructionScore));

            AudioController.Stop("CountScore");

            AudioController.Play("CountScoreFinished");
            yield return StartCoroutine(WaitForUnscaledSeconds(pauseBetweenCounts));
        }

        // The total block has no pause after it; a new highscore adds its own sound before the
        // final one-second wait.
        if (scoring.totalScore > 0)
        {
            AudioController.Play("CountScore");
            yield return StartCoroutine(CountScore(scoring.totalScore, steps, timePerStep, SetTotalScore));

            AudioController.Stop("CountScore");

            AudioController.Play("CountScoreFinished");
            if (scoring.isNewHighscore)
            {
                AudioController.Play("NewHighscore");
            }
        }

        yield return StartCoroutine(WaitForUnscaledSeconds(1f));

		// Recording stops only after the whole count-up and the final second.
		replayRecording.StopRecording();
		videoSharing.StopRecording();
    }

    /// <summary>
    /// Raises the wait for unscaled seconds event.
    /// </summary>
    /// <param name="time">Time.</param>
    private IEnumerable WaitForUnscaledSeconds(float time)
    {
        // Adds Time.unscaledDeltaTime each frame until the target is reached, so it ignores time
        // scaling and can overshoot by up to one frame.
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            elapsedTime += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Raises the count score event.
    /// </summary>
    /// <param name="targetScore">Target score.</param>
    private IEnumerable CountScore(int targetScore, int steps, float timePerStep, System.Action<int> setScoreMethod)
    {
        // A zero target returns at once without calling the setter or SetChanged.
        if (targetScore == 0)
        {
            yield break;
        }

        int displayedScore = 0;
        // Integer division: target 1234 with 10 steps gives step 123, reaching 1230 after ten
        // steps and clamping to 1234 on the eleventh; a target of 7 gives step 0, replaced by 7 so
        // it shows in one step.
        int step = targetScore / steps;
        if (step == 0)
        {
            step = targetScore;
        }

        // A negative target never enters the loop, leaving the value at zero.
        while (displayedScore < targetScore)
        {
            displayedScore += step;
            if (displayedScore > targetScore)
            {
                displayedScore = targetScore;
            }

            setScoreMethod(displayedScore);
            SetChanged();

            yield return StartCoroutine(WaitForUnscaledSeconds(timePerStep));
        }
    }
}
