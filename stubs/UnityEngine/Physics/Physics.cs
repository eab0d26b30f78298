// Stand-in for the Unity engine: gravity, the fixed-step integration, the joints, the contact messages and the scene queries.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Queries test the live enabled colliders (triggers included) whose layer is in the mask.
	/// There is no contact solving: bodies pass through each other, but each step sends the contact
	/// messages of the pairs that touch, as Unity does.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>The pairs that touched after the last step, each with whether a trigger is involved.</summary>
		static Dictionary<KeyValuePair<Collider, Collider>, bool> touching = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

		/// <summary>Called by the frame loop on each fixed step: integrates the bodies, holds the joints, then sends the contacts.</summary>
		internal static void Simulate(float deltaTime)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.Integrate(deltaTime);
			}
			foreach (Joint joint in Object.FindObjectsOfType<Joint>())
			{
				joint.Solve(deltaTime);
			}
			SendContacts();
		}

		/// <summary>
		/// Tests each pair of live colliders where a rigidbody is involved: a trigger pair sends OnTrigger messages, any other
		/// pair with a body that is not kinematic OnCollision messages, Enter on the first step, Stay after, Exit once apart;
		/// bodies joined by a joint do not touch. Both sides hear it, on the collider's object and its rigidbody's.
		/// </summary>
		static void SendContacts()
		{
			var colliders = new List<Collider>(LiveColliders(AllLayers));
			var now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					bool trigger = a.isTrigger || b.isTrigger;
					Vector3 point, normal;
					if (bodyA == bodyB || (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB)) || Joined(bodyA, bodyB) || Joined(bodyB, bodyA)
						|| !Live(a) || !Live(b) || !Touch(a, b, out point, out normal))
					{
						continue;
					}
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					string phase = touching.ContainsKey(pair) ? "Stay" : "Enter";
					now[pair] = trigger;
					Send(a, b, trigger, phase, point, normal);
					Send(b, a, trigger, phase, point, -normal);
				}
			}
			foreach (var pair in touching)
			{
				if (!now.ContainsKey(pair.Key) && Live(pair.Key.Key) && Live(pair.Key.Value))
				{
					Send(pair.Key.Key, pair.Key.Value, pair.Value, "Exit", Vector3.zero, Vector3.zero);
					Send(pair.Key.Value, pair.Key.Key, pair.Value, "Exit", Vector3.zero, Vector3.zero);
				}
			}
			touching = now;
		}

		static bool Dynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		static bool Joined(Rigidbody body, Rigidbody other)
		{
			if (body != null)
			{
				foreach (Joint joint in body.GetComponents<Joint>())
				{
					if (joint.connectedBody == other)
					{
						return true;
					}
				}
			}
			return false;
		}

		static bool Live(Collider collider)
		{
			return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		/// <summary>Whether two shapes touch, with the contact point and the normal toward the first; two boxes compare their bounds.</summary>
		static bool Touch(Collider a, Collider b, out Vector3 point, out Vector3 normal)
		{
			Vector3 start, end;
			float radius;
			if (a.GetCore(out start, out end, out radius))
			{
				return Touch(start, end, radius, b, out point, out normal);
			}
			if (b.GetCore(out start, out end, out radius))
			{
				bool touch = Touch(start, end, radius, a, out point, out normal);
				normal = -normal;
				return touch;
			}
			Bounds first = a.bounds, second = b.bounds;
			point = (Vector3.Max(first.min, second.min) + Vector3.Min(first.max, second.max)) * 0.5f;
			normal = b.InsideNormal(first.center);
			return first.Intersects(second);
		}

		/// <summary>A round shape (its inner segment and radius) against a collider: the contact point on the collider.</summary>
		static bool Touch(Vector3 start, Vector3 end, float radius, Collider other, out Vector3 point, out Vector3 normal)
		{
			Vector3 core = PhysicsShapes.ClosestPointOnSegment(start, end, other.ClosestPoint((start + end) * 0.5f));
			point = other.ClosestPoint(core);
			Vector3 offset = core - point;
			normal = offset.sqrMagnitude > 1e-8f ? offset.normalized : other.InsideNormal(core);
			return offset.sqrMagnitude <= radius * radius;
		}

		/// <summary>One side's message: the other collider for a trigger, else the collision as the side sees it.</summary>
		static void Send(Collider self, Collider other, bool trigger, string phase, Vector3 point, Vector3 normal)
		{
			object message = other;
			if (!trigger)
			{
				message = new Collision
				{
					collider = other,
					relativeVelocity = PointVelocity(other, point) - PointVelocity(self, point),
					contacts = phase == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint(point, normal) }
				};
			}
			string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(name, message, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
			{
				body.gameObject.SendMessage(name, message, SendMessageOptions.DontRequireReceiver);
			}
		}

		static Vector3 PointVelocity(Collider collider, Vector3 point)
		{
			Rigidbody body = collider.attachedRigidbody;
			return body != null ? body.GetPointVelocity(point) : Vector3.zero;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>Every hit along the ray, in no particular order (as Unity).</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude <= 0f)
			{
				return hits.ToArray();
			}
			Ray ray = new Ray(origin, direction);
			foreach (Collider collider in LiveColliders(layerMask))
			{
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, maxDistance))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in LiveColliders(layerMask))
			{
				if (collider.OverlapsSphere(position, radius))
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		static IEnumerable<Collider> LiveColliders(int layerMask)
		{
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled && !(collider is WheelCollider) && (layerMask & (1 << collider.gameObject.layer)) != 0)
				{
					yield return collider;
				}
			}
		}
	}
}
