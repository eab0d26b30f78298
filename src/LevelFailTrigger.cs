/*
 * Fails the level after a delay once a vehicle-layer collider other than cargo enters, unless
 * scoring is already finishing the level. It arms once per run. Any state-machine change cancels a
 * pending failure, and reaching Drive re-arms it.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class LevelFailTrigger : InitializationBehaviour 
{
	public float delay = 0.8f;
	private Scoring scoring;
	private LevelStateMachine levelStateMachine;
	private bool triggered = false;
	
	protected override IEnumerable AwakeEx()
	{
		triggered = false;
		return WaitAll(
			base.AwakeEx(),
			this.GetService(out scoring),
			this.GetService(out levelStateMachine)
			);
	}	
	private void OnTriggerEnter(Collider other)
	{
		if (triggered) return;
		
		if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && other.gameObject.tag != "VehicleCargo" && !scoring.isFinishingLevel)
		{
			Invoke ("FailLevel", delay);
			triggered = true;
		}
	}
	
	private void FailLevel()
	{
		// Checked again when the delay ends, so a finish reached in the meantime prevents the
		// failure.
		if(!scoring.isFinishingLevel)
			scoring.SetFailure();
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		
		if(HasChanged(levelStateMachine))
		{
			CancelInvoke();
			if (levelStateMachine.state == LevelState.Drive)
				triggered = false;
		}
	}
}
