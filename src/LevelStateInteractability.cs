/*
 * Makes its element interactable only while the level state is one of the configured states,
 * rechecked on each state machine change; an empty list keeps it non-interactable.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

public class LevelStateInteractability : Interactability
{
	[Injected] 
    private LevelStateMachine levelStateMachine;

	[SerializeField]
	private LevelState[] levelStates;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), this.GetService<LevelStateMachine>(out levelStateMachine));
    }

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if(HasChanged(levelStateMachine))
		{
			SetInteractable(levelStates.Any(s => s == levelStateMachine.state));
		}
	}
}
