/*
 * Estimates the velocity change of this rigidbody in each non-trigger collision and maps it to
 * explosion, heavy damage or light damage. FixedUpdate stores the velocity before contact so the
 * estimate uses the pre-impact speed. After an explosion all later collisions are ignored. Start
 * finds the parent Vehicle through the Explosion service, which AwakeEx must resolve first.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

namespace TordeRel
{
	public class DetectCollision : InitializationBehaviour 
	{
		bool _alreadyExploded = false;
		
		[Tooltip("Triggers only particle effects")]
		[SerializeField] float lightDamageDeltaV = 10.0f;
		[Tooltip("Triggers mesh and material changes")]
		[SerializeField] float heavyDamageDeltaV = 10.0f;
		[SerializeField] float explosionDeltaV = 1.8f;

		/// <summary>
		/// Last computed velocity change, written on every counted collision.
		/// </summary>
		[HideInInspector] public float v_deltaMonitor = 0.0f;

		Explosion _explosion;
		VehicleCollisionEffects _effects;
		Vehicle _parentVehicle;
		Vector3 lastVelocity;

		protected override System.Collections.IEnumerable AwakeEx()
		{
			return InitializationBehaviour.WaitAll(
				base.AwakeEx(),
				this.GetService<Explosion>(out this._explosion)
			);
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			_effects = GetComponent<VehicleCollisionEffects>();
			
			if(_explosion == null)
			{
				Debug.LogError("DetectExplosion could not find Explosion behaviour");
			}
			else
			{
				_parentVehicle = _explosion.gameObject.GetComponentInChildren<Vehicle>();
			}
		}

		void FixedUpdate()
		{
			this.lastVelocity = rigidbody.velocity;
		}

		/// <summary>
		/// Raises the OnCollisionEnter event.
		/// </summary>
		/// <param name="collision">collision.</param>
		void OnCollisionEnter(Collision collision)
		{
			if(_alreadyExploded)
			{
				return;
			}

			if(!collision.collider.isTrigger)
			{
				// The vehicle hears about every non-trigger collision, even ones too weak to do
				// damage.
				_parentVehicle.RaiseCollisionEvent(collision);

				float inverseMass1 = 1.0f / this.rigidbody.mass;
				float inverseMass2;

				Vector3 v1 = this.lastVelocity;
				Vector3 v2;

				Rigidbody otherRigidbody = collision.collider.rigidbody;
				if(otherRigidbody == null)
				{
					// Walks up the hierarchy to find the rigidbody a compound collider belongs to.
					for(Transform parent = collision.collider.transform.parent; parent != null && otherRigidbody == null; parent = parent.parent)
					{
						otherRigidbody = parent.rigidbody;
					}
				}

				if(otherRigidbody != null)
				{
					inverseMass2 = 1.0f / otherRigidbody.mass;
					v2 = otherRigidbody.velocity;
				}
				else
				{
					// The other rigidbody is static
					inverseMass2 = 0.0f;
					v2 = Vector3.zero;
				}

				// Conserve linear momentum to calculate velocity change.
				// Coeff. of restitution is assumed to be 0.  
				Vector3 v1_final = (v1 * inverseMass2 + v2 * inverseMass1) / (inverseMass1 + inverseMass2);
				float delta_v = (v1_final - v1).magnitude;

				if(collision.contacts.Length > 0)
				{
					Vector3 contactNormal = collision.contacts[0].normal.normalized;
					Vector3 v = v1.normalized;
					// Scales by how directly the motion runs into the surface: 1 when v1 points
					// straight against the normal, 0 when it runs along or away from it.
					float scaleFactor = Mathf.Clamp01(-Vector3.Dot(contactNormal, v));
					delta_v *= scaleFactor;
				}

				v_deltaMonitor = delta_v;

				// Explosion is checked first and stops further handling; damage effects apply only
				// when a VehicleCollisionEffects component was found.
				if(delta_v > explosionDeltaV)
				{
					_explosion.Explode();
					_alreadyExploded = true;
					return;
				}
				else if(_effects)
				{
					if(delta_v > heavyDamageDeltaV)
					{
						_effects.DealHeavyDamage(collision);
					}
					else if(delta_v > lightDamageDeltaV)
					{
						_effects.DealLightDamage(collision);
					}
				}
			}
		}
	}
}
