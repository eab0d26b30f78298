/*
 * Shows this object once at least one vehicle has triggered the checkpoint service, re-evaluated
 * on each service change.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class CheckpointReachedVisibility : Visibility 
{
	private Checkpoint checkpoint;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			this.GetService(out checkpoint));
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		SetVisible(checkpoint.GetVehicleTriggeredCount() > 0);
	}
}
