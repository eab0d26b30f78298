/*
 * Drives a needle from the speed of the first spawned vehicle. Each physics step it takes the
 * centre-of-mass speed, or 0 while the vehicle has no ground contact, and smooths it into
 * targetSpeed, rising quickly and falling slowly. SetNeedle maps that smoothed speed onto an
 * angle. A new spawn switches to the first vehicle in the list and snaps the needle back to zero.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class Speedometer : InitializationBehaviour 
{
	public float maxSpeed = 50.0f;
	public float startAngle = 225.0f;
	public float angleRange = 180.0f;

	public Transform needle;

	Vector3 _currentNeedleEulerAngles;

	float targetSpeed;

	Vehicles vehicles;
	Vehicle _currentVehicle;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out vehicles));

		this.vehicles.VehiclesSpawned += this.OnVehiclesSpawned;

		// This picks up a vehicle that was spawned before the subscription above existed.
		if (this.vehicles.spawnedVehicles != null && this.vehicles.spawnedVehicles.Count > 0)
		{
			this._currentVehicle = this.vehicles.spawnedVehicles[0];
		}
		ResetNeedle ();
	}

	void OnVehiclesSpawned (System.Collections.Generic.List<Vehicle> vehicles)
	{
		if (vehicles.Count > 0)
		{
			this._currentVehicle = vehicles[0];
		}
		ResetNeedle ();
	}

	void FixedUpdate ()
	{
		if (this._currentVehicle != null) {
			float speed = 0;
			
			if (this._currentVehicle.hasGroundContact)
			{
				speed = this._currentVehicle.centerOfMassVelocity.magnitude;
			}
			if (speed >= this.targetSpeed) {
				// Rising speed closes 30% of the gap per step and falling speed closes 5%. Moving
				// from 0 toward 10, the first step gives 3; moving from 10 toward 0, it gives 9.5.
				this.targetSpeed = Mathf.Lerp (this.targetSpeed, speed, 0.3f);
			} else {
				this.targetSpeed = Mathf.Lerp (this.targetSpeed, speed, 0.05f);
			}
			
			this.SetNeedle (this.targetSpeed);
		}
	}

	float TranslateAngle (float angle)
	{
		// The angle is wrapped below 360 and negated, so 405 becomes -45.
		return -(angle % 360);
	}

	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		this.vehicles.VehiclesSpawned -= this.OnVehiclesSpawned;
	}

	void ResetNeedle ()
	{
		this.targetSpeed = 0;
		this.SetNeedle (this.targetSpeed);
	}
	
	void SetNeedle (float speed)
	{
		// With the default settings, a smoothed speed of 0 gives 225 and then -225 on z, and 25
		// gives 315 and then -315. InverseLerp clamps speeds of 50 or more, so they stop at 405,
		// which becomes -45.
		this._currentNeedleEulerAngles.z = this.TranslateAngle (this.startAngle + Mathf.Lerp (0, this.angleRange, Mathf.InverseLerp (0, this.maxSpeed, this.targetSpeed)));
		this.needle.eulerAngles = this._currentNeedleEulerAngles;
	}
}
