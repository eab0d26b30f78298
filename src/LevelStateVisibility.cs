/*
 * Shows its object only while the level state machine's state is one of the serialized
 * levelStates, and re-evaluates this each time the state machine reports a change.
 */
using System.Linq;
using TordeRel;
using UnityEngine;

public class LevelStateVisibility : Visibility
{
	[Injected]
	private LevelStateMachine levelStateMachine;
	[SerializeField]
	private LevelState[] levelStates;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(out levelStateMachine));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(levelStateMachine))
		{
			// An empty levelStates array keeps the object hidden in every state.
			SetVisible(levelStates.Any(s => s == levelStateMachine.state));
		}
	}
}
