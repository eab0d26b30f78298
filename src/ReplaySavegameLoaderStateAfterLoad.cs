/*
 * Keeps ReplaySavegameLoader.levelStateAfterLoad in step with how the level state machine was
 * entered. After initialization it registers transition actions: LevelFinish to LevelFinishReplay
 * sets the value to LevelFinishReplay, and six other transitions set it back to Replay. The loader
 * reads this value on its next load to choose the state it switches to. On destroy, the
 * registrations are removed through their two handler methods.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplaySavegameLoaderStateAfterLoad : InitializationBehaviour
{
    [Injected]
    private ReplaySavegameLoader replaySavegameLoader;

    private LevelStateMachine levelStateMachine;

    protected override IEnumerable AwakeEx()
    {
        // Yielding the wait, instead of returning it, lets the registrations below follow it
        // within the same initialization.
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out replaySavegameLoader),
            GetService(out levelStateMachine));

        // Once level finish shows its replay, a replay load goes to LevelFinishReplay; every
        // other registered transition resets it to Replay.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.LevelFinish,
            LevelState.LevelFinishReplay,
            SetLevelFinishReplay));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.Build,
            LevelState.Replay,
            SetReplay));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.Drive,
            LevelState.Replay,
            SetReplay));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.StartReplay,
            LevelState.Replay,
            SetReplay));

        // Entering Build from StartBuild, or leaving level finish for Build or Drive, also resets
        // the after-load state to Replay.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.StartBuild, 
            LevelState.Build, 
            SetReplay));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.LevelFinish,
            LevelState.Build,
            SetReplay));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(
            LevelState.LevelFinish,
            LevelState.Drive,
            SetReplay));
    }

    protected override void OnDestroyEx()
    {
        // The field is null if initialization never obtained the state machine, and removal is
        // then skipped.
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(SetLevelFinishReplay);
            levelStateMachine.Remove(SetReplay);
        }

        base.OnDestroyEx();
    }

    private void SetLevelFinishReplay()
    {
        // Makes the next replay load enter LevelFinishReplay instead of Replay.
        replaySavegameLoader.levelStateAfterLoad = LevelState.LevelFinishReplay;
    }

    private void SetReplay()
    {
        replaySavegameLoader.levelStateAfterLoad = LevelState.Replay;
    }
}
