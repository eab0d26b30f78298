/*
 * A trigger volume that records each distinct vehicle entering it. On a vehicle's first entry it
 * raises Triggered, spawns an optional effect and plays a sound, then calls SetChanged. The
 * recorded list is cleared, again followed by SetChanged, whenever the level state machine moves
 * into Drive from Drive, StartDrive, Build, LevelFinish or Replay. Each run therefore starts with
 * no triggered vehicles. The recorded count is what Checkpoints.IsPassed and the
 * reached-visibility component read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Checkpoint : TordeRel.InitializationBehaviour
{
	public enum Type
	{
		Normal,	
		Optional,
		Final,
		UnlockItem
	}
	
	public event Action<Vehicle> Triggered;
	/// <summary>
	/// Normal and Final are mandatory; Optional and UnlockItem are not.
	/// </summary>
	public bool isMandatory				{ get { return type == Type.Normal || type == Type.Final; } }
	public bool isOptional				{ get { return type == Type.Optional; } }
	public bool isFinal					{ get { return type == Type.Final; } }
	public bool isUnlockItem			{ get { return type == Type.UnlockItem; } }
	
	[SerializeField]
	private Type type;

	[SerializeField]
	private GameObject reachedEffectPrefab;
	
	public string reachedSfx;
	
	private LevelStateMachine levelStateMachine;
	private DriveModeAudioController audioController;
	
	private List<Vehicle> triggeredVehicles = new List<Vehicle>();
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
				
			this.GetService(out levelStateMachine),
			this.GetService(out audioController)
			);

		// Registered only after both services resolve; OnDestroyEx removes the same
		// ClearTriggeredVehicles delegate.
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive,			LevelState.Drive,	ClearTriggeredVehicles));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive,		LevelState.Drive,	ClearTriggeredVehicles));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build,			LevelState.Drive,	ClearTriggeredVehicles));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish,	LevelState.Drive,	ClearTriggeredVehicles));
		levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, 		LevelState.Drive,	ClearTriggeredVehicles));
	}

	protected override void OnDestroyEx()
	{
		// The state machine is still null if the object is destroyed before AwakeEx resolved it.
		if(levelStateMachine != null)
			levelStateMachine.Remove(ClearTriggeredVehicles);

		base.OnDestroyEx();
	}

	private void ClearTriggeredVehicles()
	{
		triggeredVehicles.Clear();
		SetChanged();
	}
	
	public int GetVehicleTriggeredCount()
	{
		return triggeredVehicles.Count;
	}
	
	// helper to find the vehicle the trigger belongs to
	private void OnTriggerEnter(Collider collider)
	{
		Vehicle vehicle = collider.GetComponent<Vehicle>();
		// If the collider has no Vehicle, climb upward from its parent while the current transform
		// is on the "Vehicle" layer, then search children from where the climb stops. For example,
		// wheel → chassis (Vehicle layer) → root (other layer): the climb moves to root and stops,
		// and root's children are searched.
		if(vehicle == null && collider.transform.parent)
		{
			Transform transform = collider.transform.parent;
			while(transform.parent != null && transform.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
				transform = transform.parent;

			Transform topMostTransform = transform;			
			vehicle = topMostTransform.GetComponentInChildren<Vehicle>();
		}
		
		if(vehicle != null)
		{
			// An exploded vehicle counts only when its triggerCheckpointIfExploded is set.
			if(!vehicle.isExploded || vehicle.triggerCheckpointIfExploded)
				OnVehicleTriggered(vehicle);
		}
	}
	
	private void OnVehicleTriggered(Vehicle vehicle)
	{			
		// Duplicates are ignored, so each vehicle raises the event, effect and sound at most once
		// until the list is cleared.
		if(!triggeredVehicles.Contains(vehicle))
		{
			triggeredVehicles.Add(vehicle);

			if (Triggered != null)
				Triggered(vehicle);

			if(reachedEffectPrefab != null)
				Instantiate(reachedEffectPrefab, transform.position, Quaternion.identity);
			
			// Final checkpoints play the vehicle's own goal sound, and only if it has
			// VehicleSounds. Other types play reachedSfx unless it is empty.
			if(type == Type.Final)
			{
				VehicleSounds vehicleSounds = vehicle.GetComponent<VehicleSounds>();
				if(vehicleSounds != null)
					audioController.Play(vehicleSounds.reachedGoalSound);
			}
			else if(reachedSfx != string.Empty)
				audioController.Play(reachedSfx);
			
			SetChanged();
		}
	}
	
	#region debug
	
	private void OnDrawGizmos()
	{
	}
	
	#endregion
}
