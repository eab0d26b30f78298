// Stand-in for the Unity engine: joints hold their settings; nothing solves them.
namespace UnityEngine
{
	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
	}

	public struct JointDrive
	{
		public float positionSpring;
	}

	public class Joint : Component
	{
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
		public float breakForce = float.PositiveInfinity;
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor;
	}

	public class FixedJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition;
		public JointDrive yDrive;
	}
}
