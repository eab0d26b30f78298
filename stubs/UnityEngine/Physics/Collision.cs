// Stand-in for the Unity engine: query hits and collision reports (filled by the contact step of Physics).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		/// <summary>The rigidbody's transform if there is one, else the collider's.</summary>
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : collider != null ? collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}

		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	/// <summary>
	/// What a collision message carries: the other collider, its velocity relative to the receiver's and the contact
	/// (its normal points toward the receiver); rigidbody, gameObject and transform follow from the collider.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Vector3 impulse;
		public ContactPoint[] contacts = new ContactPoint[0];

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : collider != null ? collider.transform : null;
			}
		}

		public GameObject gameObject
		{
			get
			{
				Transform t = transform;
				return t != null ? t.gameObject : null;
			}
		}
	}
}
