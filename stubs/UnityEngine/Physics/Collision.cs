// Stand-in for the Unity engine: query hits and collision reports (filled by the contact step of Physics).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>
	/// What a collision message carries: the other collider, its velocity relative to the receiver's and the contact
	/// (its normal points toward the receiver); rigidbody, gameObject and transform follow from the collider.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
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
