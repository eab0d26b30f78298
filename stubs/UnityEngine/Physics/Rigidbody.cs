// Stand-in for the Unity engine: rigid bodies, integrated by Physics.Simulate.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	/// <summary>
	/// Holds mass, velocities and the forces added since the last fixed step; Physics.Simulate
	/// integrates them. Forces act at the next step, as in Unity.
	/// </summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;

		/// <summary>Centre of mass in local space (no collider-based default).</summary>
		public Vector3 centerOfMass;

		Vector3 _velocity;
		Vector3 _angularVelocity;
		Vector3 _inertiaTensor;
		bool hasInertiaTensor;
		bool sleeping;

		// Accumulated since the last step: accelerations (Force, Acceleration) and velocity changes (Impulse, VelocityChange).
		Vector3 linearAcceleration;
		Vector3 linearVelocityChange;
		Vector3 angularAcceleration;
		Vector3 angularVelocityChange;

		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; sleeping = false; }
		}

		public Vector3 angularVelocity
		{
			get { return _angularVelocity; }
			set { _angularVelocity = value; sleeping = false; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 worldCenterOfMass
		{
			get { return transform.TransformPoint(centerOfMass); }
		}

		/// <summary>
		/// Diagonal inertia in the body's axes; unless set, a solid box of the mass over the
		/// first collider's scaled size (a unit cube without collider).
		/// </summary>
		public Vector3 inertiaTensor
		{
			get
			{
				if (hasInertiaTensor)
				{
					return _inertiaTensor;
				}
				Collider collider = GetComponent<Collider>();
				Vector3 s = collider != null ? collider.GetScaledSize() : Vector3.one;
				return new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
			}
			set
			{
				_inertiaTensor = value;
				hasInertiaTensor = true;
			}
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rotation)
		{
			transform.rotation = rotation;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: linearAcceleration += force / mass; break;
				case ForceMode.Acceleration: linearAcceleration += force; break;
				case ForceMode.Impulse: linearVelocityChange += force / mass; break;
				case ForceMode.VelocityChange: linearVelocityChange += force; break;
			}
			sleeping = false;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: angularAcceleration += ApplyInverseInertia(torque); break;
				case ForceMode.Acceleration: angularAcceleration += torque; break;
				case ForceMode.Impulse: angularVelocityChange += ApplyInverseInertia(torque); break;
				case ForceMode.VelocityChange: angularVelocityChange += torque; break;
			}
			sleeping = false;
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddTorque(new Vector3(x, y, z), mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		/// <summary>
		/// Pushes away from the explosion (moved down by upwardsModifier), falling off linearly
		/// with the distance to the centre of mass; nothing beyond the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 center = worldCenterOfMass;
			float distance = (center - explosionPosition).magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			Vector3 origin = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 direction = (center - origin).normalized;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return _velocity + Vector3.Cross(_angularVelocity, worldPoint - worldCenterOfMass);
		}

		public void Sleep()
		{
			sleeping = true;
			_velocity = Vector3.zero;
			_angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		/// <summary>World-space torque to angular acceleration through the body's inertia.</summary>
		Vector3 ApplyInverseInertia(Vector3 torque)
		{
			Quaternion r = transform.rotation;
			Vector3 local = Quaternion.Inverse(r) * torque;
			Vector3 inertia = inertiaTensor;
			local = new Vector3(Divide(local.x, inertia.x), Divide(local.y, inertia.y), Divide(local.z, inertia.z));
			return r * local;
		}

		static float Divide(float value, float divisor)
		{
			return divisor > 0f ? value / divisor : 0f;
		}

		/// <summary>One fixed step: gravity, accumulated forces, drag, constraints, then the pose.</summary>
		internal void Integrate(float deltaTime)
		{
			Vector3 acceleration = linearAcceleration;
			Vector3 velocityChange = linearVelocityChange;
			Vector3 angularAccel = angularAcceleration;
			Vector3 angularChange = angularVelocityChange;
			linearAcceleration = Vector3.zero;
			linearVelocityChange = Vector3.zero;
			angularAcceleration = Vector3.zero;
			angularVelocityChange = Vector3.zero;
			if (isKinematic || sleeping)
			{
				return;
			}

			if (useGravity)
			{
				acceleration += Physics.gravity;
			}
			_velocity += acceleration * deltaTime + velocityChange;
			_velocity *= Mathf.Clamp01(1f - drag * deltaTime);
			_angularVelocity += angularAccel * deltaTime + angularChange;
			_angularVelocity *= Mathf.Clamp01(1f - angularDrag * deltaTime);
			if (_angularVelocity.magnitude > maxAngularVelocity)
			{
				_angularVelocity = _angularVelocity.normalized * maxAngularVelocity;
			}
			_velocity = Freeze(_velocity, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
			_angularVelocity = Freeze(_angularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);

			// Move the centre of mass and turn about it.
			Vector3 center = worldCenterOfMass + _velocity * deltaTime;
			float angle = _angularVelocity.magnitude * deltaTime;
			if (angle > 0f)
			{
				Quaternion turn = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, _angularVelocity.normalized);
				transform.rotation = (turn * transform.rotation).normalized;
			}
			transform.position += center - worldCenterOfMass;
		}

		Vector3 Freeze(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
		{
			if ((constraints & x) != 0) v.x = 0f;
			if ((constraints & y) != 0) v.y = 0f;
			if ((constraints & z) != 0) v.z = 0f;
			return v;
		}
	}
}
