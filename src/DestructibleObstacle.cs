/*
 * Obstacle that is damaged or destroyed when hit hard enough, reporting its id, points and
 * position to the destruction scorer. Vehicles entering its trigger are measured by momentum,
 * speed times total vehicle mass; other collisions by relative speed times both masses. Each is
 * compared with a breaking threshold that drops once the obstacle is damaged. Destruction moves it
 * to the DestroyedObstacles layer, frees and kicks the rigidbody, removes its solid child
 * colliders after a short delay, may push nearby rigidbodies with an explosion, and plays a sound.
 * Once Destroyed, both handlers ignore further contact.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class DestructibleObstacle : InitializationBehaviour
{
    public enum DestructibleStates
    {
        Static,
        Active,
        Damaged,
        Destroyed
    }

    /// <summary>
    /// Starts Static and becomes Active only with rigidbodyActiveOnStart; the handlers only check
    /// for Damaged and Destroyed.
    /// </summary>
    private DestructibleStates state = DestructibleStates.Static;

    private DestructionScorer destructionScorer;
    private DriveModeAudioController driveModeAudioController;

    public string id;

    public float breakingForceWhenUndamaged;
    public float breakingForceWhenDamaged;

    public float damageForceForNonVehicles;
    public float damageForceForVehicles;

    /// <summary>
    /// Threshold in use: the undamaged value until DamageObstacle switches it to
    /// breakingForceWhenDamaged.
    /// </summary>
    private float currentBreakingForce;

    public GameObject destructionFx;

    public GameObject vehicleTrailFx;

    public bool rigidbodyActiveOnStart;

    /// <summary>
    /// When false, a damaged obstacle ignores its trigger entirely, so only OnCollisionEnter can
    /// still break it.
    /// </summary>
    public bool collisionlessVehicleDestructionAfterDamage;
    public int points;

    public bool explode;
    public bool affectVehicle;
    public float explosionForce = 1000;
    public float explosionRadius = 20;

    public Vector3 explosionOffset = new Vector3(3, -5, 0);

    public bool logForces;
    public bool logExplosions;

    /// <summary>
    /// Solid colliders among direct children, gathered in AwakeEx and destroyed by DestroyChildren.
    /// </summary>
    private List<GameObject> colliderObjects;

    protected override IEnumerable AwakeEx()
    {
        currentBreakingForce = breakingForceWhenUndamaged;

        // Unless configured active, the body sleeps and is kinematic, so it stays put until
        // damaged or destroyed.
        if (rigidbodyActiveOnStart)
        {
            rigidbody.WakeUp();
            state = DestructibleStates.Active;

            rigidbody.isKinematic = false;
        }
        else
        {
            rigidbody.Sleep();
            rigidbody.isKinematic = true;
        }

        colliderObjects = new List<GameObject>();

        // Only direct children are scanned, and trigger colliders are left out, so they survive
        // DestroyChildren.
        foreach (Transform child in transform)
        {
            if(child.collider != null && !child.collider.isTrigger)
                colliderObjects.Add(child.gameObject);
        }

        // The setup above runs at once because this method doesn't yield; the scorer and audio
        // controller are only assigned once WaitAll completes.
        return WaitAll(
            base.AwakeEx(),
            GetService(out destructionScorer),
            GetService(out driveModeAudioController));
    }

    public void OnTriggerEnter(Collider other)
    {
        if ((state == DestructibleStates.Damaged) && !collisionlessVehicleDestructionAfterDamage)
            return;

        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") || other.gameObject.layer == LayerMask.NameToLayer("VehicleWheel"))
        {
            if (state != DestructibleStates.Destroyed)
            {
                Transform vehicleRoot = other.transform;

                // Climbs while the parent is still on the Vehicle layer, so a wheel or part
                // resolves to the topmost vehicle object before the Vehicle search.
                while(vehicleRoot.parent!= null && vehicleRoot.parent.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
                {
                    vehicleRoot = vehicleRoot.parent;
                }

                Vehicle vehicle = vehicleRoot.GetComponentInChildren<Vehicle>();
                if(vehicle == null)
                {
                    return;
                }

                float force;

                // Uses the whole vehicle, not the touching part; e.g. speed 10 and mass 800 give
                // 8000, which breaks the obstacle if currentBreakingForce is 8000 or less.
                force = vehicle.centerOfMassVelocity.magnitude * vehicle.totalMass;

                if(logForces)
                    Debug.Log("vehicle force: " + force + ", req. breaking force: " + currentBreakingForce, this);

                if (force >= currentBreakingForce)
                {
                    // Impulse of 25 along the vehicle's travel direction; child colliders go after
                    // 0.05 seconds.
                    DestroyObstacle(vehicle.centerOfMassVelocity.normalized, 25, 0.05f);
					// Cargo parts don't spawn the trail effect; for others it appears 0.05 seconds
					// later at the vehicle's visual center.
					if(other.gameObject.tag != "VehicleCargo")
                   		Invoke("SpawnVehicleTrailFx", 0.05f);
                }
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {

        if (state == DestructibleStates.Destroyed)
            return;

        // Colliders without a rigidbody count as mass 1.
        float otherMass = 1;

        if (collision.rigidbody != null)
        {
            otherMass = collision.rigidbody.mass;
        }

        float force;

        // E.g. relative speed 4, own mass 50 and other mass 2 give 400.
        force = collision.relativeVelocity.magnitude * rigidbody.mass * otherMass;

        if(logForces)
            Debug.Log("collision force: " + force + ", req. breaking force: " + currentBreakingForce, this);

        // Breaking is checked first, so a hit strong enough to break skips damage; below it,
        // vehicles and other objects each have their own damage threshold, applied only while not
        // yet Damaged.
        if (force >= currentBreakingForce)
        {
            DestroyObstacle(collision.relativeVelocity.normalized, 5, 0.05f);
        }
        else if (collision.transform.gameObject.layer == LayerMask.NameToLayer("Vehicle") || collision.transform.gameObject.layer == LayerMask.NameToLayer("VehicleWheel"))
        {
            if(state != DestructibleStates.Damaged && logForces)
                Debug.Log("vehicle force: " + force + ", req. damage force vor vehicles: " + damageForceForVehicles, this);

            if (force >= damageForceForVehicles && state != DestructibleStates.Damaged)
            {
                DamageObstacle();
            }
        }
        else
        {
            if(state != DestructibleStates.Damaged && logForces)
                Debug.Log("collision force: " + force + ", req. damage force: " + damageForceForNonVehicles, this);

            if ((force >= damageForceForNonVehicles) && state != DestructibleStates.Damaged)
            {
                DamageObstacle();
            }
        }
    }

    private void DamageObstacle()
    {
        // Frees the rigidbody so it can move, and lowers the threshold for later hits.
        rigidbody.WakeUp();
        rigidbody.isKinematic = false;

        currentBreakingForce = breakingForceWhenDamaged;
        state = DestructibleStates.Damaged;

        if(logForces)
			Debug.Log("damage obstacle", this);
    }

    void DestroyObstacle(Vector3 normalizedForceDirection, float force, float destroyChildrenDelay)
    {
        state = DestructibleStates.Destroyed;

        // The obstacle and its direct children all move to the DestroyedObstacles layer.
        gameObject.layer = LayerMask.NameToLayer("DestroyedObstacles");
        rigidbody.WakeUp();
        rigidbody.isKinematic = false;

        foreach (Transform child in transform)
        {
            child.gameObject.layer = LayerMask.NameToLayer("DestroyedObstacles");
        }

        destructionScorer.OnObstacleDestroyed(id, points, transform.position);

        rigidbody.AddForce(normalizedForceDirection * force, ForceMode.Impulse);

        // Random spin whose magnitude is at most 50.
        rigidbody.AddTorque(Random.insideUnitSphere * 50, ForceMode.Impulse);

        // destructionFx is spawned when the children are removed, not at the moment of impact.
        Invoke("DestroyChildren", destroyChildrenDelay);

        if (explode)
        {
			bool foundVehicle = false;
			bool foundCollider = false;

            // Candidates come from a sphere of radius 100, but AddExplosionForce pushes only
            // bodies within explosionRadius of the offset center.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 100);
            foreach (Collider nearbyCollider in colliders)
            {
                if (nearbyCollider.rigidbody != null && nearbyCollider.rigidbody != rigidbody)
                {
                    
					// With affectVehicle, only the first vehicle collider found is pushed, so a
					// vehicle of many parts gets one push; without it, vehicle colliders are
					// skipped and only other bodies are pushed.
					foundVehicle = nearbyCollider.gameObject.layer == LayerMask.NameToLayer("Vehicle") || nearbyCollider.gameObject.layer == LayerMask.NameToLayer("VehicleWheel");

                    if(affectVehicle)
                    {
                        if(foundVehicle)
                        {
                            if(foundCollider)
                                continue;
                            else
                                foundCollider = true;
                        }
                    }
                    if(affectVehicle || !foundVehicle)
                    {
                        if (logExplosions)
                            Debug.Log("exploding: " + nearbyCollider.name, nearbyCollider.gameObject);

                        nearbyCollider.rigidbody.AddExplosionForce(explosionForce, transform.position + explosionOffset, explosionRadius);
                    }
                }
            }
        }

        // The controller plays these only while the level is in Drive.
        if(explode)
            driveModeAudioController.Play("DestructibleExplosion", transform);
        else
            driveModeAudioController.Play("DestructibleWoodBreaking", transform);
    }

    void SpawnVehicleTrailFx()
    {
        if(vehicleTrailFx != null)
        {
            // Parenting to the object tagged VehicleVisualCenter makes the trail move with the
            // vehicle.
            Transform visualRig = GameObject.FindGameObjectWithTag("VehicleVisualCenter").transform;
            GameObject fx = (GameObject)Instantiate(vehicleTrailFx, visualRig.position, visualRig.rotation);
            fx.transform.SetParent(visualRig);
        }
    }

    void DestroyChildren()
    {
        if (destructionFx != null)
        {
            Instantiate(destructionFx, transform.position, Quaternion.identity);
        }

        foreach (GameObject child in colliderObjects)
        {
            Destroy(child);
        }
    }
}
