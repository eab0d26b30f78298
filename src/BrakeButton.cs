/*
 * A press-and-hold control that sets the brake input's holding flag on down and clears it on up.
 * Whenever the level state machine changes to a state other than Drive, it releases itself, so the
 * brake cannot stay held outside driving.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class BrakeButton : InitializationBehaviour, IDownUpButton {

	ThrottleBrakeInput throttleBrakeInput;
	LevelStateMachine levelStateMachine;
	
	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (base.AwakeEx (), GetService (out throttleBrakeInput), GetService (out levelStateMachine));
	}
	
	public void OnDown ()
	{
		this.throttleBrakeInput.brake.isHoldingButton = true;
	}
	
	public void OnUp ()
	{
		this.throttleBrakeInput.brake.isHoldingButton = false;
	}
	
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (this.levelStateMachine) && (this.levelStateMachine.state != LevelState.Drive)) {
			this.OnUp();
		}
	}
}
