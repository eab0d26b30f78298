// Stand-in for the Unity engine: joints hold their settings; nothing solves them.
namespace UnityEngine
{
	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
		public bool freeSpin;
	}

	public enum JointDriveMode
	{
		None = 0,
		Position = 1,
		Velocity = 2,
		PositionAndVelocity = 3
	}

	public struct JointDrive
	{
		public JointDriveMode mode;
		public float positionSpring;
		public float positionDamper;
		public float maximumForce;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public Vector3 axis = Vector3.right;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		public bool enableCollision;
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public bool useMotor;
	}

	public class FixedJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition;
		public JointDrive xDrive;
		public JointDrive yDrive;
		public JointDrive zDrive;
	}
}
