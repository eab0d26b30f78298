/*
 * A button that, when clicked, sets the level state machine to the state chosen in the inspector.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class LevelStateButton : Button
{
	[Injected]
    private LevelStateMachine levelStateMachine;

	[SerializeField]
	private LevelState levelState;


	protected override IEnumerable AwakeEx()
	{
        return WaitAll(base.AwakeEx(), this.GetService<LevelStateMachine>(out levelStateMachine));
	}

	protected override void OnClicked()
	{
		levelStateMachine.state = levelState;
	}
}
