/*
 * Shows the no-build area only while the level state machine is in Build, and updates each time
 * the state machine reports a change.
 */
using System.Collections;
using TordeRel;

public class NoBuildArea : Visibility
{
	private LevelStateMachine levelStateMachine;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out levelStateMachine));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(levelStateMachine))
		{
			SetVisible(levelStateMachine.state == LevelState.Build);
		}
	}
}
