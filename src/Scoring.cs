/*
 * Totals a build-mode score from the budget and the money left, plus a drive-mode score read live
 * from the stunt, destruction and unlock-item scorers. Each frame until a result exists, Update
 * looks for a passed final checkpoint and starts a delayed finish. That delayed finish then checks
 * the requirements, stores the level record, switches the state machine to LevelFinish and raises
 * an event. Every transition into Drive clears the result. Bridge changes refresh two money-left
 * values: one for the built bridge and one that also counts elements still being placed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using TordeRel;
using System;
using System.Collections.Generic;

// Attach this script as a component to the GameObject GameRoot.
// The script calculates the level score and decides whether the level was solved or failed.
// The level is successfully solved when all mandatory checkpoints are passed and all score
// requirements are fulfilled once the player drove the final lap in drive mode.
// The level is failed when not all mandatory checkpoints are passed or not all score
// requirements are fulfilled once the player drove the final lap in drive mode.

public class Scoring : InitializationBehaviour
{
    DestructionScorer destructionScorer;
    StuntScorer stuntsScorer;
    Checkpoints checkpoints;
    Vehicles vehicles;
    Levels levels;
    BridgeController bridgeController;
    UnlockItemScorer unlockItemScorer;
    LevelStateMachine levelStateMachine;
    AutomaticProfileSaver automaticProfileSaver;
    StuntsTracker stuntsTracker;

    public float groundContactWindow = 0.25f;

    public int airTimeScorePerSecond = 1000;

    /// <summary>
    /// Fixed part of the build score; GetFixedScore adds Score_LevelPerTotalMoney times the level
    /// budget to it.
    /// </summary>
    [SerializeField]
    private float Score_LevelBase = 10000;

    [SerializeField]
    private float Score_LevelPerTotalMoney = 1;

    [SerializeField]
    private float Score_PerMoneyLeft = 10;

    /// <summary>
    /// The delay is counted down in unscaled time, so a slowed or paused time scale does not
    /// stretch it.
    /// </summary>
    [Tooltip("Delay in seconds before score screen pops up upon finishing the level.")]
    [SerializeField]
    private float levelFinishDelay = 0.8f;

    /// <summary>
    /// Passed to bridgeController.GetBridgeValue for the built bridge only;
    /// wasLevelBuiltWithOriginalMaterials reads its per-type counts.
    /// </summary>
    private BridgeLinkCounter bridgeLinkCounter = new BridgeLinkCounter();

    /// <summary>
    /// Budget minus built bridge value; negative when the bridge costs more than the budget.
    /// </summary>
    private int moneyLeft;

    /// <summary>
    /// Separate counter for GetBridgeValueWithBuildElements, so elements being placed never mix
    /// into bridgeLinkCounter.
    /// </summary>
    private BridgeLinkCounter bridgeLinkCounterBuildingUi = new BridgeLinkCounter();

    /// <summary>
    /// Budget minus the value of the built bridge plus elements being placed;
    /// CanBuildCurrentBuildingUI requires it to stay at or above zero.
    /// </summary>
    private int moneyLeftIncludingBuildingUi;

    public event Action LevelSuccessfullyFinished;

    public event Action LevelFailed;

    /// <summary>
    /// Set when the delayed finish starts and cleared by ResetAccomplishment; this keeps Update
    /// from starting a second delay and lets a reset cancel a pending one.
    /// </summary>
    public bool isFinishingLevel { get; private set; }

    /// <summary>
    /// Only reads the link counts; it does not refresh them, so it reflects the last GetBridgeValue
    /// call made with bridgeLinkCounter.
    /// </summary>
    bool wasLevelBuiltWithOriginalMaterials
    {
        get
        {
            // If the level was not configured to have certain materials, but they were used to build the bridge, then the level wasn't built with the original materials:
            if (!levels.selectedLevel.configuration.hasWood && bridgeLinkCounter[BridgeLinkType.Wood] > 0)
                return false;
            if (!levels.selectedLevel.configuration.hasSteel && bridgeLinkCounter[BridgeLinkType.Steel] > 0)
                return false;
            if (!levels.selectedLevel.configuration.hasCable && bridgeLinkCounter[BridgeLinkType.Cable] > 0)
                return false;
            return true;
        }
    }

    /// <summary>
    /// Stays Undecided during a drive; once set, Update stops checking checkpoints until the next
    /// transition into Drive.
    /// </summary>
    public ScoringResult result { get; private set; }

    public bool isResultDecided { get { return result != ScoringResult.Undecided; } }

    public bool isNewHighscore { get; private set; }

    /// <summary>
    /// Recomputed on every read; the destruction part takes the level budget as input.
    /// </summary>
    public int driveModeScore
    {
        get { return GetDriveModeScore(levels.selectedLevel.configuration.budget); }
    }

    /// <summary>
    /// Computed fresh on each read, so the value passed to SetSuccess is whatever the scorers hold
    /// at the moment of the decision.
    /// </summary>
    public int totalScore
    {
        get { return GetBuildModeScore() + driveModeScore; }
    }

    public bool isAnyLastCheckpointPassed { get; private set; }


    /// <summary>
    /// Every service must be resolved before the event subscription and state-machine actions below
    /// use them.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out destructionScorer),
            GetService(out stuntsScorer),
            GetService(out checkpoints),
            GetService(out vehicles),
            GetService(out levels),
            GetService(out bridgeController),
            GetService(out levelStateMachine),
            GetService(out unlockItemScorer),
            GetService(out automaticProfileSaver),
            GetService(out stuntsTracker)
        );

        bridgeController.BridgeChanged += UpdateRemainingBudgets;

        // All five transitions into Drive, including a restart from Drive, clear the result so
        // every drive is judged anew.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, ResetAccomplishment));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, ResetAccomplishment));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, ResetAccomplishment));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, ResetAccomplishment));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, ResetAccomplishment));

        // Computes both budgets once at start, because BridgeChanged only reports later edits.
        UpdateRemainingBudgets();

        isFinishingLevel = false;
        isAnyLastCheckpointPassed = false;
    }

    /// <summary>
    /// Null checks cover destruction before AwakeEx finished resolving the services.
    /// </summary>
    protected override void OnDestroyEx()
    {
        if (levelStateMachine != null)
            levelStateMachine.Remove(ResetAccomplishment);
        if (bridgeController != null)
            bridgeController.BridgeChanged -= UpdateRemainingBudgets;
        base.OnDestroyEx();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Drive-mode score depends on these two scorers, so their changes are passed on as a
        // change of this service.
        if (HasChanged(destructionScorer) || HasChanged(stuntsScorer))
            SetChanged();
    }

    private void ResetAccomplishment()
    {
        result = ScoringResult.Undecided;
        isFinishingLevel = false;
        isAnyLastCheckpointPassed = false;
        SetChanged();
    }

    /// <summary>
    /// With no mandatory checkpoints, All over the empty sequence yields true.
    /// </summary>
    private bool AreAllMandatoryCheckpointsPassed()
    {
        return checkpoints.
            GetCheckpoints().
            Where(c => c.isMandatory).
            All(c => Checkpoints.IsPassed(c, vehicles));
    }

    /// <summary>
    /// Checks run in order and stop at the first miss; for example, budget 5000 with bridge value
    /// 5200 fails before the score is checked.
    /// </summary>
    private bool AreAllRequirementsFulfilled(int totalScore)
    {
        LevelConfiguration configuration = levels.selectedLevel.configuration;
        int bridgeValue = bridgeController.GetBridgeValue(bridgeLinkCounter);

        if (bridgeValue > configuration.budget)
            return false;

        if (totalScore < configuration.requiredScore)
            return false;

        int greenStarsCount = stuntsScorer.totalGreenStars;
        if (greenStarsCount < configuration.requiredGreenStars)
            return false;

        int flipCount = stuntsScorer.totalFlips;
        if (flipCount < configuration.requiredFlips)
            return false;

        return true;
    }

    private void Update()
    {
        if (result != ScoringResult.Undecided)
            return;

        // Any vehicle passing any final checkpoint is enough to start finishing.
        isAnyLastCheckpointPassed = checkpoints.
            GetCheckpoints().
            Any(c => c.isFinal && Checkpoints.IsPassed(c, vehicles));

        // isFinishingLevel becomes true inside the coroutine, so later frames start no second one.
        if (isAnyLastCheckpointPassed && !isFinishingLevel)
        {
            StartCoroutine(DelayedLevelFinish(levelFinishDelay));
        }
    }

    /// <summary>
    /// Waits up to the delay while still in Drive, then decides; at 0.016 s per frame, 0.8 s takes
    /// about 50 frames.
    /// </summary>
    private IEnumerable DelayedLevelFinish(float time)
    {
        isFinishingLevel = true;
        while (time > 0 && levelStateMachine.state == LevelState.Drive)
        {
            time -= Time.unscaledDeltaTime;
            yield return null;
        }

        // Success is evaluated even if the state left Drive, but it is only applied below.
        bool success = AreAllMandatoryCheckpointsPassed() && AreAllRequirementsFulfilled(totalScore);
        // A reset during the wait clears isFinishingLevel, and leaving Drive changes the state;
        // either one drops this decision.
        if (levelStateMachine.state == LevelState.Drive && isFinishingLevel)
        {
            if (success) SetSuccess(totalScore, unlockItemScorer.unlockItemCount); 
            else SetFailure();
        }
    }

    /// <summary>
    /// Result is set first so Update and the detectors stop. The record is updated before the
    /// profile is written so the save includes it, and only then does the state change and the
    /// event fire.
    /// </summary>
    private void SetSuccess(int totalScore, int collectedUnlockItems)
    {
        result = ScoringResult.LevelSolved;
        UpdateSerializedLevel(totalScore, collectedUnlockItems);
        automaticProfileSaver.Write();
        levelStateMachine.state = LevelState.LevelFinish;

        if (LevelSuccessfullyFinished != null)
            LevelSuccessfullyFinished();

        stuntsTracker.TrackLevelSucceeded(levels.selectedLevel);

        SetChanged();
    }

    /// <summary>
    /// Unlike success, writes no level record and saves no profile.
    /// </summary>
    public void SetFailure()
    {
        result = ScoringResult.LevelFailed;
        levelStateMachine.state = LevelState.LevelFinish;

        if (LevelFailed != null)
            LevelFailed();

        SetChanged();
    }

    /// <summary>
    /// A first pass always counts as a new highscore and unlocks the next level. A repeat pass
    /// keeps the maxima, and score and items are compared separately. Example: stored 15000 with 2
    /// items, new 12000 with 4 items gives score 15000, items 4, and no highscore.
    /// </summary>
    private void UpdateSerializedLevel(int totalScore, int collectedUnlockItems)
    {
        Level level = levels.selectedLevel;
        if (level.isPassed)
        {
            isNewHighscore = totalScore > level.score;
            if (isNewHighscore)
                level.score = totalScore;
            if (collectedUnlockItems > level.collectedUnlockItems)
                level.collectedUnlockItems = collectedUnlockItems;
        }
        else
        {
            isNewHighscore = true;
            level.score = totalScore;
            level.collectedUnlockItems = collectedUnlockItems;

            Level nextLevel = level.next;
            if (nextLevel != null)
                stuntsTracker.TrackLevelUnlocked(nextLevel);
        }
        level.isPassed = true;
    }

    /// <summary>
    /// Sums the flip, air-time and star scores of stunts already validated; queued air stunts are
    /// not included.
    /// </summary>
    private int GetDriveModeScore(int totalBudget)
    {
        int driveModeScore = 0;

        driveModeScore += stuntsScorer.totalFlipsScore;
        driveModeScore += stuntsScorer.totalAirtimeScore;
        driveModeScore += stuntsScorer.totalStarsScore;

        driveModeScore += destructionScorer.GetTotalDestructionScore(totalBudget);
        driveModeScore += destructionScorer.totalWorkersHitScore;

        driveModeScore += unlockItemScorer.totalScore;

        return driveModeScore;
    }

    /// <summary>
    /// Example: base 10000, per-money 1, budget 5000 gives 15000, halved to 7500; with 1000 left at
    /// 10 each, the money score is 10000, and original materials add 7500 for 17500. Overspending
    /// makes the money score negative, and the int cast truncates toward zero.
    /// </summary>
    private int GetBuildModeScore()
    {
        float baseScore = GetFixedScore(Score_LevelBase, Score_LevelPerTotalMoney);
        baseScore *= 0.5f;
        float moneyScore = GetVariableScore(Score_PerMoneyLeft);
        if (wasLevelBuiltWithOriginalMaterials)
            moneyScore += baseScore;
        return (int)moneyScore;
    }

    private float GetFixedScore(float baseScore, float perTotalMoney)
    {
        return baseScore + perTotalMoney * levels.selectedLevel.configuration.budget;
    }

    /// <summary>
    /// Reads the bridge value fresh here, not the cached moneyLeft field.
    /// </summary>
    private float GetVariableScore(float perMoneyLeft)
    {
        int bridgeValue = bridgeController.GetBridgeValue(bridgeLinkCounter);
        int moneyLeft = levels.selectedLevel.configuration.budget - bridgeValue;
        return perMoneyLeft * moneyLeft;
    }

    /// <summary>
    /// In Build, counts elements still being placed; for example, budget 5000 with 1200 left
    /// including those elements reports 3800 spent.
    /// </summary>
    public int GetSpentMoney()
    {
        int moneyleft;
        if (levelStateMachine.state == LevelState.Build)
            moneyleft = moneyLeftIncludingBuildingUi;
        else
            moneyleft = moneyLeft;

        return levels.selectedLevel.configuration.budget - moneyleft;
    }

    void OnGUI()
    {
        if (!Cheat.Instance.isGuiVisible)
            return;

        // The difference is the cost of the elements currently being placed.
        int diff = moneyLeft - moneyLeftIncludingBuildingUi;
        if (diff != 0)
            GUI.Label(new Rect(1, 0, 60, 32), "$" + diff);

        // Calls SetSuccess with fixed values, so the level record is updated and saved like a real
        // pass.
        if (levelStateMachine.state == LevelState.Drive)
            if (GUI.Button(new Rect(Screen.width - (Screen.width * 0.25f), Screen.height - 70, 60, 40), "Pass"))
                SetSuccess(1000, 10);
    }

    private void UpdateMoneyLeft()
    {
        int bridgeValue = bridgeController.GetBridgeValue(this.bridgeLinkCounter);
        moneyLeft = levels.selectedLevel.configuration.budget - bridgeValue;
    }

    private void UpdateMoneyLeftIncludingBuildingUi()
    {
        int bridgeValue = bridgeController.GetBridgeValueWithBuildElements(bridgeLinkCounterBuildingUi);
        moneyLeftIncludingBuildingUi = levels.selectedLevel.configuration.budget - bridgeValue;
    }

    /// <summary>
    /// Refreshes both values, then signals a change so UI readers update.
    /// </summary>
    private void UpdateRemainingBudgets()
    {
        UpdateMoneyLeft();
        UpdateMoneyLeftIncludingBuildingUi();
        SetChanged();
    }

    /// <summary>
    /// Recomputes first, since elements being placed may have changed without a BridgeChanged
    /// event; exactly zero money left still allows building.
    /// </summary>
    public bool CanBuildCurrentBuildingUI()
    {
        UpdateMoneyLeftIncludingBuildingUi();
        // Can't build more if maximum link count reached:
        if (IsMaximumLinkCountReached()) return false;
        // Can build as long as the player has money still:
        return moneyLeftIncludingBuildingUi >= 0;
    }

    /// <summary>
    /// Links being placed and links already built share one limit; a link being placed may reach it,
    /// only one beyond it blocks building.
    /// </summary>
    public bool IsMaximumLinkCountReached()
    {
        return bridgeController.GetTotalLinkCountBuildingUI() + bridgeController.GetTotalLinkCount() > bridgeController.MaximumAllowedLinks;
    }
}
