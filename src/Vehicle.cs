/*
 * Drives a physics vehicle in Unity from player input and tracks its mass, speed and ground
 * contact. Wheels register themselves in a list that the drive, brake and contact code reads. Each
 * wheel asks GetAcceleration for its drive or brake value. FixedUpdate settles ground contact,
 * limits velocity through the bridge controller, and hands control to VehicleAirControl only while
 * the vehicle is airborne and not exploded. It then updates the combined center-of-mass velocity
 * and raises FixedUpdated. Services found in AwakeEx must exist before FixedUpdate and
 * GetAcceleration use them.
 */
using System;
using TordeRel;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Vehicle : InitializationBehaviour
{
	/// <summary>
	/// Seconds with no wheel touching ground before hasGroundContact turns false; see
	/// UpdateGroundContact.
	/// </summary>
	private const float airborneTimeThreshold = 0.2f;

	[Tooltip("-1 back wheel drive, 1.. front wheel drive")]
	[Range(-1f, 1f)]
	[HideInInspector]
	public float BackFrontWheelAccelerationShift;

	[HideInInspector]
	[Range(-1f, 1f)]
	[Tooltip("-1 back wheel drive, 1.. front wheel drive")]
	public float BackFrontWheelBreakShift;

	public event Action FixedUpdated;
	public event Action<Collision> HasCollidedWithSomething;
	public event Action WheelsContactedGround;

	public bool hasGroundContact { get; private set; }

	/// <summary>
	/// Time when AwakeEx finished; GetAcceleration returns zero until StartEngineTime seconds have
	/// passed since then.
	/// </summary>
	private float _awakeTime;
	private float airborneTime;

	[Header("Handling Parameters")]
	public float MaxSpeed = 100f;
	[Tooltip("Beschleunigungswert (Motorst�rke)")]
	public float Acceleration = 1f;
	[Tooltip("maximale horizontale Beschleunigung")]
	public float maxHorizontalAcceleration = 20f;
	[Tooltip("relative Zeit (0 bis 1) bis das Gaspedal bis auf die maximale horizontale Beschleunigung durchgedr�Ekt ist. " +
	         "Damit kann die Zeit konstant gehalten werden bis die maxHorizontalAcceleration erreicht worden ist trotz �nderungen von Acceleration.\n" +
	         "Kann uaf 0 gestellt werden um das Feature abzustellen")]
	public float timeUntilMaxHorizontalAccelerationIsReached = .5f;
	
	[Tooltip("Bremskraft")]
	[HideInInspector]
	public float BrakeStrength = 1f;

	public float StartEngineTime = .5f;

	[Tooltip("Brake Mulitplikator bei maximalem input")]
	public float brakeMaxForce = 10f;

	[Tooltip("Acceleration Mulitplikator ohne gas input")]
	[Range(0f, 1f)]
	public float throttleMin = .5f;

	[Range(0f, 1f)]
	[Tooltip("Acceleration Mulitplikator bei maximalem input (Bremskraft = 1)")]
	[HideInInspector]
	public float throttleMax = 2f;

	[Tooltip("Simuliert den Rollwiderstand")]
	[Range(0f, 3f)]
	public float rollingFriction = 0.5f; // [m/s^2]

	private List<VehicleWheel> vehicleWheels = new List<VehicleWheel>();
	private Rigidbody _rigidbody;
	
	private Vector3 _previousCenterOfMassPos;

	[SerializeField]
	[Tooltip("Angular velocity in degrees per second during air control.")]
	[Header("AirControl")]
	private float airControlAngularSpeed = 45f; // degrees per second
	
	[Tooltip("Angular acceleration in degrees per second squared during air control.")]
	[SerializeField]
	private float airControlAngularAcceleration = 45f;
	
	
	[HideInInspector]
	[SerializeField]
	[Tooltip("Translational velocity in units per second during air control.")]
	private float airControlSpeed = 10f;
	
	private VehicleAirControl vehicleAirControl = new VehicleAirControl();

	[SerializeField]
	[Header("Explosion stuff")]
	[Tooltip("...")]
	public bool triggerCheckpointIfExploded = true;
	[SerializeField]
	[Tooltip("...")]
	private bool playCollisionSoundIfExploded = true;

	private TordeRel.Explosion _explosion;
	private bool noExplosionObject;
	private BridgeController bridgeController;
	private VehicleControls vehicleControls;

	public void RaiseCollisionEvent(Collision collision)
	{
		if (HasCollidedWithSomething != null)
		{
			HasCollidedWithSomething(collision);
		}
	}

	public Vector3 centerOfMassVelocity { get; private set; }

	public float vehicleBridgeMass { get; set; }
	public float maxHeight { get; private set; }
	
	private bool _isBraking;

	public bool isBraking
	{
		get { return _isBraking; }
		private set { _isBraking = value; }
	}

	/// <summary>
	/// Without an explosion service, the first read sets noExplosionObject, so every later read
	/// returns false without checking again.
	/// </summary>
	public bool isExploded
	{
		get
		{
			if (noExplosionObject)
			{
				return false;
			}
			if (_explosion == null)
			{
				noExplosionObject = true;
				return false;
			}
			return _explosion.isExploded;
		}
	}
	
	/// <summary>
	/// Mass-weighted mean of the world center of every rigidbody under the root, including bodies
	/// that UpdateTotalMass leaves out. It searches the hierarchy on each access.
	/// </summary>
	public Vector3 centerOfVehicleMass
	{
		get
		{
			Vector3 CoM = Vector3.zero;
			Rigidbody[] bodies = transform.root.GetComponentsInChildren<Rigidbody>();
			float totalMass = 0f;
			for (int i = 0; i < bodies.Length; i++)
			{
				var body = bodies[i];
				CoM += body.mass * body.worldCenterOfMass;
				totalMass += body.mass;
			}
			CoM /= totalMass;
			return CoM;
		}
	}

	public float initialTotalMass { get; private set; }
	public float totalMass { get; private set; }

	/// <summary>
	/// Rigidbody velocity in this transform's local space with x negated, then halved.
	/// </summary>
	public Vector2 localSpeed
	{
		get
		{
			Vector3 localVelocity = transform.worldToLocalMatrix.MultiplyVector(_rigidbody.velocity);
			var speed = new Vector2(-localVelocity.x, localVelocity.y);
			return speed / 2f;

		}
	}

	/// <summary>
	/// Waits until the bridge controller and controls services are found and the optional explosion
	/// service has been tried, then starts with ground contact assumed.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			this.GetService(out bridgeController),
			this.GetService(out vehicleControls),
			this.TryGetService(out _explosion)
		);
		hasGroundContact = true;
		_rigidbody = rigidbody;
		_awakeTime = Time.time;
		maxHeight = 0f;
		_previousCenterOfMassPos = centerOfVehicleMass;
	}

	void Start()
	{
		UpdateTotalMass();

		initialTotalMass = totalMass;

		UpdateWheelWithPropulsionCountAtStart();
	}

	/// <summary>
	/// Sums the masses of the rigidbodies under the root, skipping any that carry
	/// DontAddToVehicleBridgePhysicsMass; GetDeceleration divides this by the wheel count.
	/// </summary>
	public void UpdateTotalMass()
	{
		totalMass = 0f;
		Rigidbody[] rigidbodies = transform.root.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rigidbodies)
		{
			DontAddToVehicleBridgePhysicsMass dontAddToVehicleBridgePhysicsMass =
				rb.GetComponent<DontAddToVehicleBridgePhysicsMass>();
			if (dontAddToVehicleBridgePhysicsMass == null)
			{
				totalMass += rb.mass;
			}

		}
	}

	private void OnJointBreak(float breakForce)
	{
		UpdateTotalMass();
	}

	/// <summary>
	/// Wheel Part
	/// </summary>
	/// <param name="wheel"></param>
	/// <returns></returns>
	public float GetAcceleration(VehicleWheel wheel)
	{
		if (Time.time - _awakeTime <= StartEngineTime)
		{
			return 0f;
		}
		float throttleFactor = ((IControlVariant)vehicleControls).GetThrottleBrakeFactor();
		isBraking = throttleFactor < 0f;

		if (isBraking)
		{
			throttleFactor *= brakeMaxForce;
		}
		else
		{
			if (timeUntilMaxHorizontalAccelerationIsReached > 0f)
			{
				// With maxHorizontalAcceleration 20 and Acceleration 1 this is 20. Input 0.25 and
				// a ramp time of 0.5 give p 0.5, so Lerp yields 10. Input 0.75 gives offset 0.25
				// and t 0.5, which yields 10.5.
				float throttleFactorAccelerationMultiplicator = maxHorizontalAcceleration / Acceleration;
				float p = throttleFactor / timeUntilMaxHorizontalAccelerationIsReached;

				if (throttleFactor < timeUntilMaxHorizontalAccelerationIsReached)
				{
					// interpolate throttle until maxHorizontalAcceleration reached
					throttleFactor = Mathf.Lerp(0, throttleFactorAccelerationMultiplicator, p);
				}
				else
				{
					// accelerate to one
					float offset = throttleFactor - timeUntilMaxHorizontalAccelerationIsReached;
					throttleFactor =
						Mathf.Lerp(throttleFactorAccelerationMultiplicator,
							1,
							offset / (1 - timeUntilMaxHorizontalAccelerationIsReached)
							);
				}
			}


			// Mathf.Lerp clamps t to 0..1, so any ramp value of 1 or more, such as the 10 above,
			// yields throttleMax, and zero yields throttleMin.
			throttleFactor = Mathf.Lerp(throttleMin, throttleMax, throttleFactor);
		}
		
		
		Vector3 velocity = _rigidbody.velocity;

		Vector3 relativeVelocity; 
		// The brake direction uses the wheel's velocity relative to whatever it touches; a wheel
		// with no contact falls back to the body's own velocity.
		if (wheel.groundContactCollision != null)
			relativeVelocity = -wheel.groundContactCollision.relativeVelocity;
		else
			relativeVelocity = velocity;
		
		bool isMaximumSpeedReached = velocity.magnitude / 2f >= MaxSpeed;
		
		
		// Above top speed, drive force is cut but braking still applies.
		if (!isBraking && isMaximumSpeedReached)
		{
			return 0f;
		}
		
		
		float force = 0f;

		if (throttleFactor > 0)
		{
			force = GetAcceleration(wheel.isFrontWheel, throttleFactor);
		}
		else
		{
			float brakeFactor = Mathf.Abs(throttleFactor);
			force = GetDeceleration(wheel.isFrontWheel, brakeFactor, relativeVelocity);
		}

		return force;
	}

	public Vector2 GetForwardVector()
	{
		return BridgeController.CoordPlane(-transform.right).normalized;
	}

	private float GetAcceleration(bool isFrontWheel, float throttleFactor)
	{
		float tmpAcceleration = Acceleration * throttleFactor;
		if (isFrontWheel)
		{
			tmpAcceleration *= Mathf.Lerp(0, 2, (BackFrontWheelAccelerationShift + 1f) / 2f);
		}
		else
		{
			tmpAcceleration *= Mathf.Lerp(0, 2, (-BackFrontWheelAccelerationShift + 1f) / 2f);
		}

		return tmpAcceleration;
	}

	private float GetDeceleration(bool isFrontWheel, float brakeFactor, Vector3 relativeVelocity)
	{
		float velocity = relativeVelocity.magnitude;
		// Mass share per wheel. fixedVelocity is the speed change that one fixed step of force
		// brakeFactor would give that share.
		float mass = totalMass / GetWheelCount();
		float fixedVelocity = brakeFactor * Time.fixedDeltaTime / mass;
		
		Vector3 moveDirection;
		// Above that speed the direction has unit length; below it the vector shrinks in
		// proportion, so braking fades near standstill. For example, brakeFactor 5, a 0.02 step
		// and a share of 1 give 0.1, and speed 0.05 then gives length 0.5.
		if (velocity > fixedVelocity)
		{
			moveDirection = relativeVelocity / velocity;
		}
		else
		{
			moveDirection = relativeVelocity / fixedVelocity;
		}
		
		Vector3 vehicleBrakeDirection = -transform.right.normalized;
		// Vector2.Dot drops z; the sign depends on whether motion runs along or against the
		// vehicle's right axis.
		float factor = -Vector2.Dot(moveDirection, vehicleBrakeDirection);
		
		float tmpAcceleration = brakeFactor * factor * BrakeStrength;

		if (isFrontWheel)
		{
			tmpAcceleration *= Mathf.Lerp(0, 2, (BackFrontWheelBreakShift + 1) / 2f);
		}
		else
		{
			tmpAcceleration *= Mathf.Lerp(0, 2, (-BackFrontWheelBreakShift + 1) / 2f);
		}

		return tmpAcceleration;
	}

	/// <summary>
	/// Contact state is settled first so that air control sees this step's value, and the
	/// center-of-mass velocity is ready before FixedUpdated subscribers run.
	/// </summary>
	void FixedUpdate()
	{
		UpdateGroundContact();

		bridgeController.LimitVelocity(_rigidbody);

		if (!isExploded)
		{
			// Air control runs only after the contact debounce has declared the vehicle airborne,
			// and never once it has exploded.
			if (!hasGroundContact)
			{
				vehicleAirControl.ApplyAirControlRotation(vehicleControls, _rigidbody, vehicleWheels, airControlAngularSpeed);
				vehicleAirControl.ApplyAirControlTranslation(vehicleControls, _rigidbody, vehicleWheels, airControlSpeed);
				vehicleAirControl.ApplyAirControlAngularAcceleration(vehicleControls, _rigidbody, vehicleWheels, airControlAngularAcceleration);
			}
		}

		// Finite difference of the combined center of mass over one fixed step.
		centerOfMassVelocity = (centerOfVehicleMass - _previousCenterOfMassPos) / Time.fixedDeltaTime;
		_previousCenterOfMassPos = centerOfVehicleMass;

		if (FixedUpdated != null)
			FixedUpdated();
	}
	
	private void UpdateGroundContact()
	{
		bool groundContact = HasGroundContact();
		if (groundContact)
		{
			airborneTime = 0f;
		}

		// Landing is reported at once and raises WheelsContactedGround. Losing contact only adds
		// to airborneTime, which any contact resets. Inside FixedUpdate, Time.deltaTime is the
		// fixed step, so at 0.02 s it takes roughly ten contactless steps in a row to clear the
		// threshold.
		if (!hasGroundContact && groundContact != false)
		{
			hasGroundContact = true;	
			if (WheelsContactedGround != null)
				WheelsContactedGround();
		}
		else if (hasGroundContact && !groundContact)
		{
			airborneTime += Time.deltaTime;

			if (airborneTime > airborneTimeThreshold)
			{
				hasGroundContact = false;
			}
		}
	}

	private bool HasGroundContact()
	{
		return vehicleWheels.Any(w => w.HasGroundContact);
	}

	public void RegisterWheel(VehicleWheel vehicleWheel)
	{
		vehicleWheels.Add(vehicleWheel);
	}

	public void UnregisterWheel(VehicleWheel wheel)
	{
		vehicleWheels.Remove(wheel);
	}

	private int _wheelWithPropulsionCountAtStart;

	public int GetWheelWithPropulsionCountAtStart()
	{
		return _wheelWithPropulsionCountAtStart;
	}

	/// <summary>
	/// Counts only the wheels registered by the time Start runs; later registrations don't change
	/// it.
	/// </summary>
	private void UpdateWheelWithPropulsionCountAtStart()
	{
		_wheelWithPropulsionCountAtStart = 0;
		for (int i = 0; i < vehicleWheels.Count; i++)
		{
			VehicleWheel vehicleWheel = vehicleWheels[i];
			if (vehicleWheel.propulsion)
			{
				_wheelWithPropulsionCountAtStart ++;
			}
		}
	}

	public int GetWheelCount()
	{
		return vehicleWheels.Count;
	}

	public List<VehicleWheel> GetWheels()
	{
		return vehicleWheels;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!collision.collider.isTrigger)
		{
			if (isExploded && playCollisionSoundIfExploded)
			{
			}
		}
	}
}
