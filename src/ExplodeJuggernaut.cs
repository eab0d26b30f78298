/*
 * Explodes a vehicle rig rooted at this object's grandparent when the Explosion on this object
 * fires. On initiation it attaches an effect to the vehicle and then unconstrains the child
 * rigidbodies. On the delayed Exploded event it spawns the prefab, optionally swaps every renderer
 * under the root to the exploded material, and launches each vehicle there.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class ExplodeJuggernaut : InitializationBehaviour
{
	public GameObject initiatedExplosionEffect;
    public GameObject prefab;
    public Vehicle vehicle;
    public Material exploded;
    public bool changeMaterial = true;
    public float explosionRadius1 = 5.0f;
    public float explosionRadius2 = 10.0f;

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
        // The effect is created at the vehicle's position and then parented, so it keeps that spot
        // and follows the vehicle.
        GameObject effect = Instantiate(this.initiatedExplosionEffect, vehicle.transform.position, Quaternion.identity) as GameObject;
        effect.transform.parent = vehicle.transform;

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
        Instantiate(prefab, transform.position, Quaternion.identity);

        // Requires a parent and a grandparent; everything below the grandparent is repainted and
        // launched.
        GameObject searchRoot = transform.parent.parent.gameObject;

        if (changeMaterial)
        {
            Renderer[] vehicleRenderers = searchRoot.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in vehicleRenderers)
            {
                renderer.material = exploded;
            }
        }

        PropelVehicles(searchRoot);
    }

    /// <summary>
    /// Public and static: each Vehicle under searchRoot stops accelerating and gets its own random
    /// launch.
    /// </summary>
    public static void PropelVehicles(GameObject searchRoot)
    {
        // Throws if searchRoot has no HingeJoint; only the first one found is destroyed.
        HingeJoint joint = searchRoot.GetComponentsInChildren<HingeJoint>()[0];
        Destroy(joint);

        Vehicle[] vehicles = searchRoot.GetComponentsInChildren<Vehicle>();
        foreach (Vehicle v in vehicles)
        {
            v.Acceleration = 0f;
            // Float Random.Range includes both ends, so rngX is -20..0, rngY is 50..100 and roll
            // torque is 1000..4000, all applied as mass-independent velocity changes.
            float rngX = -20 + Random.Range(0f, 20f);
            float rngY = 50 + Random.Range(0f, 50f);
            Rigidbody rigidBody = v.GetComponent<Rigidbody>();
            rigidBody.AddForceAtPosition(new Vector3(rngX, rngY, 0f), rigidBody.centerOfMass, ForceMode.VelocityChange);
            rigidBody.AddTorque(0, 0, Random.Range(1000f, 4000f), ForceMode.VelocityChange);
        }
    }
}
