// Stand-in for the Unity engine: joints hold their settings; one with a connected body holds the two bodies together, one without holds its body to the world.
namespace UnityEngine
{
	public struct JointMotor
	{
		public float targetVelocity;
	}

	public struct JointDrive
	{
		public float positionSpring;
	}

	/// <summary>
	/// A joint with a connected body keeps its anchor, its object's origin, where it was on that body at the first step (a
	/// rigid link, drives and limits left out): the two bodies share their momentum and close the gap in proportion to the
	/// other's mass.
	/// Past breakForce the joint breaks: it is destroyed and its object hears OnJointBreak.
	/// A joint without a connected body holds its body where it was at the first step, moved by its drive.
	/// </summary>
	public class Joint : Component
	{
		public float breakForce = float.PositiveInfinity;
		public Rigidbody connectedBody;

		Vector3 connectedAnchor;
		bool anchored;

		internal void Solve(float deltaTime)
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (body == null || (connectedBody != null && !connectedBody.gameObject.activeInHierarchy))
			{
				return;
			}
			if (!anchored)
			{
				connectedAnchor = connectedBody != null ? connectedBody.transform.InverseTransformPoint(transform.position) : transform.position;
				anchored = true;
			}
			if (connectedBody == null)
			{
				float rate;
				Vector3 target = connectedAnchor + Drive(out rate);
				body.velocity = (target - transform.position) * Mathf.Min(rate, 1f / deltaTime);
				return;
			}
			float mass = body.mass + connectedBody.mass;
			Vector3 velocity = (body.velocity * body.mass + connectedBody.velocity * connectedBody.mass) / mass;
			float force = (velocity - body.velocity).magnitude * body.mass / deltaTime;
			if (force > breakForce)
			{
				connectedBody = null;
				Destroy(this);
				gameObject.SendMessage("OnJointBreak", force, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector3 gap = connectedBody.transform.TransformPoint(connectedAnchor) - transform.position;
			body.transform.position += gap * (connectedBody.mass / mass);
			connectedBody.transform.position -= gap * (body.mass / mass);
			body.velocity = velocity;
			connectedBody.velocity = velocity;
		}

		/// <summary>The drive's offset from the anchor and the rate (per second) at which it closes the gap; none holds rigidly.</summary>
		internal virtual Vector3 Drive(out float rate)
		{
			rate = float.PositiveInfinity;
			return Vector3.zero;
		}
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor;
	}

	public class FixedJoint : Joint
	{
	}

	/// <summary>Its y drive moves the body to the target position's height, closing the gap at the position spring's rate.</summary>
	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition;
		public JointDrive yDrive;

		internal override Vector3 Drive(out float rate)
		{
			if (yDrive.positionSpring <= 0f)
			{
				return base.Drive(out rate);
			}
			rate = yDrive.positionSpring;
			return new Vector3(0f, targetPosition.y, 0f);
		}
	}
}
