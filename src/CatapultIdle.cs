/*
 * Swings a hinge joint back and forth by flipping its motor's target velocity between +speed and
 * -speed every pauseTime seconds, starting at once.
 */
using UnityEngine;

public class CatapultIdle : MonoBehaviour 
{
	private HingeJoint _hingeJoint;
	private JointMotor _motor;

	public float pauseTime = 2.0f;
	public float speed = 200.0f;

	private int direction = 1;

	// Use this for initialization
	void Start () 
	{
		_hingeJoint = GetComponent<HingeJoint> ();
		InvokeRepeating ("ChangeVelocity",0.0f,pauseTime);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	private void ChangeVelocity()
	{
		var targetVelocity = direction * speed;
		
		// JointMotor is a struct, so the edited copy must be assigned back to the joint to take
		// effect.
		_motor = _hingeJoint.motor;
		_motor.targetVelocity = targetVelocity;
		
		_hingeJoint.motor = _motor;
		
		direction = -direction;
	}
}
