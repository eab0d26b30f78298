/*
 * Counts unlock items collected during a drive and gives them a score of count times a serialized
 * per-item value. The count resets on every transition into Drive.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

// Attach this script as a component to the GameObject GameRoot.
// The UnlockItemScorer keeps track of how many unlock items were collected by the player during drive mode.

public class UnlockItemScorer : InitializationBehaviour
{
    private LevelStateMachine levelStateMachine;

    /// <summary>
    /// Only IncrementUnlockItemCount raises it; Scoring stores it in the level record when a level
    /// is passed.
    /// </summary>
    public int unlockItemCount { get; private set;  }

    [SerializeField]
    private int unlockItemScore;

    /// <summary>
    /// Example: 3 items at unlockItemScore 500 give 1500.
    /// </summary>
    public int totalScore
    {
        get { return unlockItemCount * unlockItemScore; }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateMachine)
        );

        // All five transitions into Drive, including a restart from Drive, start the count at
        // zero.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, ResetUnlockItemCount));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, ResetUnlockItemCount));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, ResetUnlockItemCount));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, ResetUnlockItemCount));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, ResetUnlockItemCount));
    }

    /// <summary>
    /// Null check covers destruction before AwakeEx resolved the state machine.
    /// </summary>
    protected override void OnDestroyEx()
    {
        if (levelStateMachine != null)
            levelStateMachine.Remove(ResetUnlockItemCount);
        base.OnDestroyEx();
    }

    private void ResetUnlockItemCount()
    {
        unlockItemCount = 0;
        SetChanged();
    }

    /// <summary>
    /// Adds one per call; no upper limit is applied here.
    /// </summary>
    public void IncrementUnlockItemCount()
    {
        unlockItemCount++;
        SetChanged();
    }
}
