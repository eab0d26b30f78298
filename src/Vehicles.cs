using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

/// <summary>
/// Spawns the selected level's vehicles at the VehicleStartPosition each time the level enters
/// Drive, and removes them on returning to Build or on entering a replay. Also holds the vehicle
/// friction tuning that wheels and bridge links read.
/// </summary>
public class Vehicles : InitializationBehaviour
{
	/// <summary>
	/// One entry per vehicle; a level picks it by its vehicle id.
	/// </summary>
	public List<VehicleSpecs> vehicleSpecs = new List<VehicleSpecs>();

	public float bridgeLinkFrictionFactor = 1f;
	public float frictionFactorForPropulsion = 1f;
	public float minSpeedForFrictionFactorWhileBraking = 1f;
	public float wheelSuspensionFriction = 0f;

	/// <summary>
	/// Raised after each spawn with the new vehicles, the first one leading.
	/// </summary>
	public event Action<List<Vehicle>> VehiclesSpawned;

	public List<Vehicle> spawnedVehicles { get; private set; }

	public bool hasSpawnedVehicles
	{
		get { return spawnedVehicles.Count > 0; }
	}

	public int spawnedVehiclesCount
	{
		get { return spawnedVehicles.Count; }
	}

	public Vector3 vehicleStartPosition
	{
		get { return startPosition.transform.position; }
	}

	private LevelStateMachine levelStateMachine;
	private Levels levels;
	private VehicleStartPosition startPosition;
	private List<GameObject> spawnedInstances = new List<GameObject>();

	protected override IEnumerable AwakeEx()
	{
		spawnedVehicles = new List<Vehicle>();

		yield return WaitAll(
			base.AwakeEx(),
			GetService(out levelStateMachine),
			GetService(out levels)
		);

		startPosition = FindObjectOfType<VehicleStartPosition>();

		// Spawning runs after the other actions of a transition (resetting dynamic objects,
		// checkpoints and stunts), despawning after the recorder has stopped and before a replay
		// starts playing.
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, Spawn, 20));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, Spawn, 20));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, Spawn, 20));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, Spawn, 20));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, Spawn, 20));

		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, Despawn));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, Despawn));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Replay, Despawn));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.LevelFinishReplay, Despawn));
	}

	protected override void OnDestroyEx()
	{
		if (levelStateMachine != null)
		{
			levelStateMachine.Remove(Spawn);
			levelStateMachine.Remove(Despawn);
		}

		base.OnDestroyEx();
	}

	/// <summary>
	/// Replaces any vehicles of the previous run. The instances are scene roots, because a vehicle
	/// treats its transform root as the whole vehicle; runCount vehicles queue up behind the start
	/// position, offsetBetweenVehicles apart.
	/// </summary>
	private void Spawn()
	{
		DestroyInstances();

		string vehicleId = levels.selectedLevel.vehicleId;
		VehicleSpecs specs = vehicleSpecs.FirstOrDefault(s => GetName(s) == vehicleId);
		if (specs == null)
		{
			Debug.LogError("Vehicles: no vehicle specs for vehicle " + vehicleId + "!");
			return;
		}

		Transform start = startPosition.transform;
		for (int i = 0; i < specs.runCount; i++)
		{
			Vector3 position = start.position + Vector3.left * (specs.offsetBetweenVehicles * i);
			GameObject instance = (GameObject)Instantiate(specs.Prefab, position, start.rotation * specs.Prefab.transform.rotation);
			spawnedInstances.Add(instance);
			Vehicle vehicle = instance.GetComponentInChildren<Vehicle>();
			vehicle.vehicleBridgeMass = instance.GetComponent<VehicleBridgePhysics>().mass;
			spawnedVehicles.Add(vehicle);
		}

		SetChanged();
		if (VehiclesSpawned != null)
		{
			VehiclesSpawned(spawnedVehicles);
		}
	}

	private void Despawn()
	{
		DestroyInstances();
		SetChanged();
	}

	/// <summary>
	/// Deactivated at once, so old and new vehicles never drive side by side, and destroyed later,
	/// so no component unregisters from the state machine while it runs a transition.
	/// </summary>
	private void DestroyInstances()
	{
		foreach (GameObject instance in spawnedInstances)
		{
			GameObjectHelper.Destroy(instance);
		}
		spawnedInstances.Clear();
		spawnedVehicles = new List<Vehicle>();
	}

	private static string GetName(VehicleSpecs specs)
	{
		return string.IsNullOrEmpty(specs.name) ? specs.Prefab.name : specs.name;
	}
}
