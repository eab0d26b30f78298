/*
 * Subscribes to every optional checkpoint and, when one is triggered by this detector's vehicle,
 * adds a GreenStar stunt worth stuntScorer.greenStarScore.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class GreenStarCollectionDetector : StuntDetector
{
	private Checkpoints checkpoints;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(out this.checkpoints));

		foreach (Checkpoint checkpoint in checkpoints.GetCheckpoints())
		{
			if (checkpoint.isOptional)
			{
				checkpoint.Triggered += this.OnCheckPointTriggered;
			}
		}
	}

	private void OnCheckPointTriggered(Vehicle vehicle)
	{		
		// Triggers by any other vehicle are ignored.
		if (this.vehicle == vehicle)
		{
			GreenStar greenStar = new GreenStar { score = stuntScorer.greenStarScore };
			stuntScorer.AddGreenStarStunt(greenStar);
		}
	}
}
