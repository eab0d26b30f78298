/*
 * Shows the renderers of objects tagged HideInSimulation whenever the level enters Build from
 * StartBuild, Simulate, Drive or LevelFinish. It hides them on entry to Simulate from Build and on
 * entry to Drive from StartDrive, Build, Drive, Replay or LevelFinish. The transitions are
 * registered only after the state machine service is available, and both handlers are removed when
 * the component is destroyed. Objects are found by tag on every transition, so tagged objects
 * created later are included too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class EditModeObjectVisibility : InitializationBehaviour {

	private LevelStateMachine levelStateMachine;

    protected override IEnumerable AwakeEx()
    {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out levelStateMachine)
		);
	
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartBuild, LevelState.Build, Show, 0));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Simulate, LevelState.Build, Show, 0));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, Show, 0));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, Show, 0));


		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Simulate, Hide, 5));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, Hide, 5));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, Hide, 5));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, Hide, 5));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, Hide, 5));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, Hide, 5));
    }

    protected override void OnDestroyEx()
    {
        // The null check covers destruction before AwakeEx received the state machine.
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(Show);
            levelStateMachine.Remove(Hide);
        }
        base.OnDestroyEx();
    }

	private void Show()
	{
		DisplayEditModeObjects(true);
	}

	private void Hide()
	{
		DisplayEditModeObjects(false);
	}

	private void DisplayEditModeObjects(bool isVisible)
	{
		// Only renderers are switched, so the objects stay active and keep their colliders and
		// scripts running.
		GameObject[] editModeObjects = GameObject.FindGameObjectsWithTag("HideInSimulation");

		foreach(GameObject editModeObject in editModeObjects)
			editModeObject.renderer.enabled = isVisible;
	}

}
