/*
 * Trigger volume that brakes bodies inside it with a force opposite their velocity, scaled by the
 * fallOff curve at the entering object's mass. Objects at or below the curve's first key mass make
 * the volume solid for 0.2 seconds instead. slowDown is one value shared by all bodies inside, set
 * by the latest entry.
 */
using UnityEngine;

public class DumbSlowDownVolume : MonoBehaviour 
{
	[Header("X: Mass, Y: SlowDownFactor[0,1]")]
	public AnimationCurve fallOff;
	[Tooltip("wird nochmal mit dem Bremsfaktor multipliziert")]
	public float additionalSlowDownFactor = 1f;
	
	private float minimumMass = 2;
	private float slowDown = 1;

	// Use this for initialization
	void Start () {
		minimumMass = fallOff.keys[0].time;
	}
	
	void OnTriggerEnter (Collider otherCollider) {
		var otherMass = otherCollider.attachedRigidbody.mass;
		
		var rootObject = otherCollider.attachedRigidbody.gameObject.transform.root;

		if(rootObject.GetComponent<VehicleBridgePhysics>())
		{
			// Vehicles with bridge physics use the whole vehicle's mass, not the touching part's.
			otherMass = rootObject.GetComponentInChildren<Vehicle>().totalMass;
		}
		else{
			rootObject = otherCollider.transform; 
		}

		if ( otherMass <= minimumMass)
		{
			collider.isTrigger = false;
			Invoke("resetTrigger", 0.2f);
			return;
		}
		
		slowDown = fallOff.Evaluate(otherMass)*additionalSlowDownFactor;
	}
	
	void OnTriggerStay (Collider otherCollider) {
		var rigidbody = otherCollider.attachedRigidbody;
		var velocity = rigidbody.velocity;
		var force = -velocity*slowDown;
		
		rigidbody.AddForce(force);
	}
	void resetTrigger() {
		collider.isTrigger = true;
	}
}
