/*
 * Wrecks a vehicle when the Explosion component on this object fires. AwakeEx caches that
 * Explosion, and the enable and disable hooks attach and detach two handlers; ExplosionInitiated
 * comes first and Exploded follows after the Explosion's delay. Initiation spawns an effect on the
 * vehicle and then frees the child rigidbodies. The explosion spawns the prefab, flings the
 * vehicle and pushes every rigidbody within explosionRadius.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class ExplodeCar : InitializationBehaviour
{
	public GameObject initiatedExplosionEffect;
    public GameObject prefab;
    public float explosionRadius = 5.0f;
    public float explosionPower = 10.0f;
    public Vehicle vehicle;

    private Explosion explosion;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());

        explosion = GetComponent<Explosion>();
    }

    protected override void OnEnableEx()
    {
        explosion.Exploded += OnExploded;
        explosion.ExplosionInitiated += OnExplosionInitiated;
    }

    protected override void OnDisableEx()
    {
        explosion.Exploded -= OnExploded;
        explosion.ExplosionInitiated -= OnExplosionInitiated;
    }

    void OnExploded()
    {
        StartCoroutine(AsyncExplode());
    }

    void OnExplosionInitiated()
    {
        StartCoroutine(AsyncInitiateExplosion());
    }

    IEnumerable AsyncInitiateExplosion()
    {
		GameObjectHelper.Instantiate(
			this.initiatedExplosionEffect,
			vehicle.transform,
			Vector3.zero,
			Quaternion.identity
		);

        // Waits for the next fixed physics update; setting None then frees all position and
        // rotation axes of every rigidbody under this object.
        yield return new WaitForFixedUpdate();

        Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody child in rbs)
        {
            child.constraints = RigidbodyConstraints.None;
        }
    }

    System.Collections.IEnumerable AsyncExplode()
    {
        yield return new WaitForFixedUpdate();

        ExplodeVehicle();
    }

    void ExplodeVehicle()
    {
		// InverseTransformPoint turns the vehicle's world position into this object's local space
		// for the spawned prefab.
		GameObjectHelper.Instantiate(
			prefab,
			transform,
			transform.InverseTransformPoint(vehicle.transform.position),
			Quaternion.identity
		);

        if (vehicle != null)
        {
            PropelVehicle();
        }

        // The explosion is centered on the vehicle
        Vector3 explosionPosition = vehicle.transform.position;

        // Picks up any colliders that there might be in this sphere
        Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);

        // AddExplosionForce weakens with distance from explosionPosition, and a rigidbody with
        // several colliders in the sphere is pushed once per collider.
        foreach (Collider hit in colliders)
        {
            if (!hit)
                break;

            // This means that the collider hit does indeed have an attached rigidbody...
            if (hit.attachedRigidbody)
            {
                hit.attachedRigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius);
            }
        }
    }

    void PropelVehicle()
    {
		vehicle.Acceleration = 0f;

		foreach (var wheel in vehicle.GetWheels())
		{
			ConfigurableJoint wheelJoint = wheel.GetComponent<ConfigurableJoint>();
			if (wheelJoint != null)
			{
				// A break force this small lets the joint snap under almost any load.
				wheelJoint.breakForce = 1e-3f;
			}
		}

		// Int Random.Range excludes the maximum, so rngX is -10..-1, rngY is 20..39, torque X is
		// 3000..3999, and torque Y and Z are 1000..3999.
		float rngX = -10 + Random.Range (0, 10);
		float rngY = 20 + Random.Range (0, 20);
		float rngTorqX = 3000 + Random.Range (0, 1000);
		float rngTorqY = 1000 + Random.Range (0, 3000);
		float rngTorqZ = 1000 + Random.Range (0, 3000);

        Rigidbody rigidBody = vehicle.GetComponent<Rigidbody>();

		// VelocityChange ignores mass: rngX -4 and rngY 25 add exactly (-4, 25, 0) to the
		// velocity.
		rigidBody.AddForceAtPosition(new Vector3 (rngX, rngY, 0f), rigidBody.centerOfMass, ForceMode.VelocityChange);
        rigidBody.AddTorque(rngTorqX, rngTorqY, rngTorqZ, ForceMode.VelocityChange);
    }

    void OnDrawGizmosSelected()
    {
        Color gizmoColor = Color.yellow;
        // Make a copy of the color because we want to alter its alpha and Color is a value type
        gizmoColor.a = 0.2F;
        Gizmos.color = gizmoColor;

        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

}
