/*
 * A press-and-hold control that sets the throttle input's holding flag on down and clears it on
 * up. Whenever the level state machine changes to a state other than Drive, it releases itself, so
 * the throttle cannot stay held outside driving.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class ThrottleButton : InitializationBehaviour, IDownUpButton {

	ThrottleBrakeInput throttleBrakeInput;
	LevelStateMachine levelStateMachine;

	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (base.AwakeEx (), GetService (out throttleBrakeInput), GetService (out levelStateMachine));
	}

	public void OnDown ()
	{
		this.throttleBrakeInput.throttle.isHoldingButton = true;
	}
	
	public void OnUp ()
	{
		this.throttleBrakeInput.throttle.isHoldingButton = false;
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (this.levelStateMachine) && (this.levelStateMachine.state != LevelState.Drive)) {
			this.OnUp();
		}
	}
}
