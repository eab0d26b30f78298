/*
 * Shows this object only once the checkpoint obtained as a service counts as passed for the
 * spawned vehicles, and re-checks on every service change.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class CheckpointPassedVisibility : Visibility 
{
	private Checkpoint checkpoint;
	private Vehicles vehicles;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			this.GetService(out checkpoint),
			this.GetService(out vehicles)
			);
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		SetVisible(Checkpoints.IsPassed(checkpoint, vehicles));
	}
}
