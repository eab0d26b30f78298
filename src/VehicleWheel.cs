using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleWheel : InitializationBehaviour
{
	[HideInInspector]
	[Tooltip("Change only if the Physics gravity is changed")]
	public float Force = 1f;

	[HideInInspector]
	public float ForceFadeInDistance = 0.1f;

	[HideInInspector]
	public float Radius = 0.1f;

	[HideInInspector]
	public bool isFrontWheel = false;
	
	public bool propulsion = true;
	
	protected Vehicle _vehicle = null;

	private int _GroundContactCount = 0;
	/// <summary>
	/// Setting true holds contact for two clears; each false only counts down, so contact survives
	/// one missed OnCollisionStay.
	/// </summary>
	public bool HasGroundContact
	{
		// multiple frames might pass before OnCollisionStay is called or ground contact is cleared again
		// therefore we wait for a total of two FixedUpdates before we clear the ground contact
		// (e.g. contact might slightly move or time might be between two FixedUpdates on potential collision change)
		get { return _GroundContactCount > 0; }
		set 
		{ 
			if(value == true)
			{
				_GroundContactCount = 2;
			}
			else if(_GroundContactCount > 0)
			{
				_GroundContactCount--;
			}
		}
	}

	private Rigidbody _rigidbody;
	private ConfigurableJoint _joint;
	
	public bool separateWheelsOnJointBreak = false;

	public GameObject leftWheelMesh;
	public GameObject rightWheelMesh;

	//the last spring value of this joint that was applied while the wheel was not on the bridge
	public bool setYDrivePositionSpringOnBridge = false;
	public float yDrivePositionSpringOnBridge = 2.0f;
	private float yDrivePositionSpring = 0.0f;
	private JointDrive jointYDrive;

	// flag used to detect transition onto bridge to change joint y spring
	private bool isOnBridge = false;
	
	// used optionally by bridge drawables to compute the movement caused by this wheel hit
	[NonSerialized]
	[HideInInspector]
	public Vector3 previousPosition;

	// this is the collision information of the collisions that happened since the last game logic update.
	public Collision groundContactCollision = null;
	
	// used to compute the friction on top of bridge links
	public float bridgeLinkNormalForce = 0;
	
	private float frictionWithGround = 0.5f;
	
	// module references
	BridgeController bridgeController = null;
    Vehicles vehicles = null;

    public Vector2 GroundContactNormal;

	/// <summary>
	/// Searches the parent's children, so the wheel must sit beside or under the Vehicle's parent.
	/// </summary>
	private Vehicle GetVehicle()
	{
		//we want only the default (no tag) vehicle object
		return transform.parent.GetComponentInChildren<Vehicle>();
	}

    protected override IEnumerable AwakeEx()
    {
        // Services must be resolved before OnEnableEx uses bridgeController and the vehicle.
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeController),
            GetService(out vehicles)
            );

		groundContactCollision = null;

		_rigidbody = GetComponent<Rigidbody>();
		previousPosition = _rigidbody.position;
		
		_vehicle = GetVehicle();
		
		// The joint is only fetched when the bridge spring switch is on, so it stays null
		// otherwise.
		if(setYDrivePositionSpringOnBridge)
		{
			_joint = GetComponent<ConfigurableJoint>();
			if(_joint)
			{
				jointYDrive = _joint.yDrive;
				yDrivePositionSpring = jointYDrive.positionSpring;
			}
		}

		if(_vehicle == null)
		{
			Debug.LogError("VehicleWheel without vehicle");
		}
		
		// determine radius
		float radiusFromCollider = 0.0f;
		WheelCollider wheelCollider = GetComponent<WheelCollider>();
		if(wheelCollider != null)
		{
			radiusFromCollider = wheelCollider.radius;
		}
		else
		{
			CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
			if(capsuleCollider != null)
			{
				radiusFromCollider = capsuleCollider.radius;
			}
		}
		
		// adapt to Radius to the maximum wheel radius in the object; Radius is on the construction plane, half the world's scale
		if(radiusFromCollider/2.0f > Radius)
		{
			Radius = radiusFromCollider/2.0f;
		}
	}
	protected override void OnEnableEx ()
	{
		bridgeController.VehicleWheelPhysicsUpdated += OnVehicleWheelPhysicsUpdated;
        _vehicle.RegisterWheel(this);
	}
	protected override void OnDisableEx ()
	{
		bridgeController.VehicleWheelPhysicsUpdated -= OnVehicleWheelPhysicsUpdated;
        _vehicle.UnregisterWheel(this);
	}
	
	private void OnCollisionStay(Collision collisionInfo)
	{
        // early exit if no contacts are there. (OnCollisionStay called although everything is gone?! Bug in Unity? Observed shortly after drop of last power up piece.)
        if(collisionInfo.contacts.Length <= 0)
            return;
        
        // ground contact can get cleared again
        HasGroundContact = true;
		
		// Only the first contact's normal is used, flattened to the 2D plane.
		GroundContactNormal = BridgeController.CoordPlane(collisionInfo.contacts[0].normal).normalized;
		
		groundContactCollision = collisionInfo;
	}
	
	
	/// <summary>
	/// Runs once per bridge physics step, after contacts were gathered by OnCollisionStay.
	/// </summary>
	void OnVehicleWheelPhysicsUpdated()
	{
		Vector2 driveForce = Vector2.zero;
		
		if(propulsion && HasGroundContact)
		{
			int wheelCount = _vehicle.GetWheelWithPropulsionCountAtStart();
			float acceleration = _vehicle.GetAcceleration(this);
			// Drive force needs propulsion wheels counted at start and a non-zero acceleration;
			// rolling friction still applies otherwise.
			if(wheelCount > 0 && acceleration != 0.0f)
			{
				Vector2 gravity = bridgeController.GetGravityForAcceleration();
				
				float accelerationForce = Vector2.Dot(gravity.normalized, -GroundContactNormal);

				float forward = Vector2.Dot(_vehicle.GetForwardVector(), -GroundContactNormal);
				// Forward alignment is clamped then squared; e.g. 0.5 becomes 0.25 before scaling
				// by acceleration.
				forward = Mathf.Max(forward, 0.0f);
				forward *= forward;
				forward *= acceleration;

				//normal bridge force in order to avoid breaking the links 
				//then compute the max force as a function of 
				//bridgeLinkFrictionFactor and frictionFactorForPropulsion 
				
				float normal = Mathf.Max(accelerationForce * gravity.magnitude, forward, 0.0f);

				
				// A null collision with contact means the wheel touches the bridge, whose load
				// comes from bridgeLinkNormalForce.
				if(groundContactCollision == null)
				{
					//here we are on bridge
					
					float bridgeLinkFriction = bridgeLinkNormalForce / GetVehicleMassPerWheel();
					bridgeLinkFriction *= vehicles.bridgeLinkFrictionFactor;
					if(bridgeLinkFriction > normal)
					{
						normal = bridgeLinkFriction;
					}
				}
				
				float maxForce = normal * frictionWithGround;
                maxForce *= vehicles.frictionFactorForPropulsion;

                if(_vehicle.isBraking)
                {
                    float speedFactor = Mathf.Clamp01(Mathf.Abs(_vehicle.localSpeed.x) / vehicles.minSpeedForFrictionFactorWhileBraking);
                    // When braking, slow speeds divide by frictionFactorForPropulsion, which
                    // undoes the earlier multiplication; at or above the minimum speed the divisor
                    // is 1.
                    maxForce /= Mathf.Lerp(vehicles.frictionFactorForPropulsion, 1.0f, speedFactor);
                }
				float factor = maxForce / Math.Abs(acceleration);
				// Acceleration is only reduced to the grip limit, never raised.
				if(factor < 1.0f)
				{
					acceleration *= factor;
				}
				
				//maximum horizontal pull curve
				float accelerationDirectionFactor = Mathf.Pow(accelerationForce, bridgeController.horizontalAccelerationCurvePower);
				float horizontalAccelerationForce = accelerationDirectionFactor * acceleration;
				
				if(horizontalAccelerationForce > _vehicle.maxHorizontalAcceleration)
				{
					acceleration *= _vehicle.maxHorizontalAcceleration / horizontalAccelerationForce;
				}
				
				// Drive direction is the contact normal rotated a quarter turn.
				Vector2 velocityDirection = new Vector2(GroundContactNormal.y, -GroundContactNormal.x);
				
				// The total force for the vehicle's starting mass is split evenly over the
				// propulsion wheels.
				float horizontalForce = acceleration * _vehicle.initialTotalMass;
				horizontalForce /= wheelCount;
				
				driveForce = velocityDirection * horizontalForce;
			}
			
			driveForce += _ComputeRollingFriction();
		}
		
		Vector3 gameWheelForce = BridgeController.CoordWorld(driveForce);

		//just for safety
		if(_rigidbody)
		{
			previousPosition = _rigidbody.position;
			// A NaN force would corrupt the rigidbody, so it is dropped for this step.
			if(float.IsNaN(gameWheelForce.x) || float.IsNaN(gameWheelForce.y) || float.IsNaN(gameWheelForce.z))
			{
				gameWheelForce = Vector3.zero;
			}
			_rigidbody.AddForce(gameWheelForce);
		}

		bool onBridge = false;
		if(HasGroundContact)
		{
			// Counts the contact down; the next OnCollisionStay renews it.
			HasGroundContact = false;
			
			if(groundContactCollision != null)
			{
				if(groundContactCollision.rigidbody)
				{
					// The opposite force goes to the touched body, keeping the pair balanced.
					groundContactCollision.rigidbody.AddForceAtPosition(-gameWheelForce,
					                                                    groundContactCollision.contacts[0].point);
				}
			}
			else
			{
				onBridge = true;
			}

		}

		// wheel was moved on or off the bridge
		if(onBridge != isOnBridge)
		{
			isOnBridge = onBridge;
			if(_joint)
			{
				jointYDrive.positionSpring = isOnBridge ? yDrivePositionSpringOnBridge : yDrivePositionSpring;
				_joint.yDrive = jointYDrive;
			}
		}
	}
    /// <summary>
    /// Ground contact uses the collision's relative velocity inverted; on the bridge the wheel's
    /// own velocity.
    /// </summary>
    Vector2 _ComputeRollingFriction()
    {
        Vector3 relativeVelocity;
        
        if(groundContactCollision != null)
        {
            // inverted for wheel 
            relativeVelocity = - groundContactCollision.relativeVelocity;
        }
    	else
        {
            relativeVelocity = _rigidbody.velocity;
        }
        
        return _ComputeFriction(BridgeController.CoordPlane(relativeVelocity), _vehicle.rollingFriction);
    }

    Vector2 _ComputeFriction(Vector2 relativeVelocity, float frictionCoeff)
	{
		// A zero coefficient also avoids a zero friction period below.
		if(frictionCoeff == 0.0f) return Vector2.zero;
		
		float massDividedByTime = frictionCoeff * GetVehicleMassPerWheel();
		
		float frictionPeriod = Time.fixedDeltaTime * frictionCoeff;
		
		Vector2 driveDirection = new Vector2(GroundContactNormal.y, -GroundContactNormal.x);
		float velocityDirectionComponent = Vector2.Dot(driveDirection, relativeVelocity);
		
		
		Vector2 frictionDirection;
		// Friction always points against the velocity along the drive direction.
		if(velocityDirectionComponent > 0)
		{
			frictionDirection = -driveDirection;
			velocityDirectionComponent = -velocityDirectionComponent;
		}
		else
		{
			frictionDirection = driveDirection;
		}
		
		// At low speed the force is scaled down so it cannot reverse the motion within one step.
		if(frictionPeriod > -velocityDirectionComponent)
		{
			massDividedByTime *= - velocityDirectionComponent/frictionPeriod;
		}
		
		return frictionDirection * massDividedByTime;
	}
    
	/// <summary>
	/// Zero force until penetration is positive, then rising linearly to Force over
	/// ForceFadeInDistance; e.g. fade 0.1 and penetration 0.05 give half Force.
	/// </summary>
	public float GetBridgeTrackPenetrationForce(float distance)
	{
		float penetration = Radius + bridgeController.trackWheelDistanceOffset - distance;
		float forceFromDistance = 0.0f;
		if(penetration > 0)
		{
			if(penetration>ForceFadeInDistance)
			{
				forceFromDistance = Force;
			}
			else
			{
				forceFromDistance = Force * penetration / ForceFadeInDistance;
			}
		}
		else
		{
			forceFromDistance = 0f;
		}
		
		return forceFromDistance;
		
	}
	
	/// <summary>
	/// Bridge mass share scaled by how much total mass has changed since start.
	/// </summary>
	public float GetVehicleBridgeMassPerWheel()
	{
		float massFactorFromTotalMassChange = _vehicle.totalMass / _vehicle.initialTotalMass;
		float massPerWheel = _vehicle.vehicleBridgeMass * massFactorFromTotalMassChange / _vehicle.GetWheelCount();
		return massPerWheel;
	}
	
	public float GetVehicleMassPerWheel()
	{
		return _vehicle.totalMass / _vehicle.GetWheelCount();
	}

	//separate the wheels when the joint breaks
	void OnJointBreak(float breakForce)
	{
		// The wheel meshes fly apart only when both are set; the script is destroyed either way.
		if(separateWheelsOnJointBreak)
		{
			if((rightWheelMesh != null) && (leftWheelMesh != null))
			{
				//remove wheelcolliders
				Destroy(GetComponent<WheelCollider>());

				//remove joints
				Destroy(_rigidbody);//removes joints

				//add meshcolliders
				rightWheelMesh.AddComponent<MeshCollider>();
				leftWheelMesh.AddComponent<MeshCollider>();

				//add rigidbodies
				Rigidbody rRigidbody = rightWheelMesh.AddComponent<Rigidbody>();
				Rigidbody lRigidbody = leftWheelMesh.AddComponent<Rigidbody>();

				//add some impulse so the wheels fly away
				rRigidbody.AddExplosionForce(10.0f, rightWheelMesh.transform.position, 5, 3.0f);
				// Both impulses start from the right mesh's position.
				lRigidbody.AddExplosionForce(10.0f, rightWheelMesh.transform.position, 5, 3.0f);
			}
		}

		//remove this script
		Destroy(this);

		//update total mass of the car
		_vehicle.UpdateTotalMass();
	}
}
