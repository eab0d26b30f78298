/*
 * Gathers all Checkpoint components in the scene during AwakeEx and decides whether a checkpoint
 * counts as passed.
 */
using System.Collections;
using TordeRel;
using System.Collections.Generic;
using UnityEngine;

public class Checkpoints : InitializationBehaviour
{
	private Checkpoint[] checkpoints;
	
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
			
		checkpoints = FindObjectsOfType<Checkpoint>();
	}
	
	public static bool IsPassed(Checkpoint checkpoint, Vehicles vehicles)
	{
		// Passed requires spawned vehicles and a triggered count at least the spawned count; for
		// example, 2 spawned with 1 triggered is not passed.
		return vehicles.hasSpawnedVehicles && !(checkpoint.GetVehicleTriggeredCount() < vehicles.spawnedVehiclesCount);
	}

	public IEnumerable<Checkpoint> GetCheckpoints()
	{
		return checkpoints;
	}

	public int GetCheckpointCount()
	{
		return checkpoints.Length;
	}
}
