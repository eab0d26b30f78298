using System.Collections;
using UnityEngine;
using TordeRel;

// The UnlockItemCollectionDetector is a StuntDetector that detects whether a vehicle
// triggers any unlockItem checkpoints with each fixed update.
// If so, the UnlockItemScorer is notified.

public class UnlockItemCollectionDetector : StuntDetector
{
    private Checkpoints checkpoints;

    private UnlockItemScorer unlockItemScorer;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out checkpoints),
            GetService(out unlockItemScorer)
        );

        // Only checkpoints that exist at startup are subscribed to.
        foreach (Checkpoint checkpoint in checkpoints.GetCheckpoints())
        {
            if (checkpoint.isUnlockItem)
                checkpoint.Triggered += OnCheckPointTriggered;
        }
    }

    private void OnCheckPointTriggered(Vehicle vehicle)
    {
        // Every detector sees every trigger, so only this detector's own vehicle adds to the
        // count.
        if (this.vehicle == vehicle)
            unlockItemScorer.IncrementUnlockItemCount();
    }
}
