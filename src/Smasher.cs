/*
 * Drives a configurable joint's target position up and down by positionOffset, flipping direction
 * every pauseTime seconds in an endless coroutine.
 */
using UnityEngine;
using System.Collections;

public class Smasher : MonoBehaviour 
{
	private ConfigurableJoint _joint;

	public float pauseTime = 2.0f;
	public float positionOffset = 10f;

	private int direction = 1;

	// Use this for initialization
	void Start () 
	{
		_joint = GetComponent<ConfigurableJoint> ();
		StartCoroutine (StartSmasher ());
	}

	private IEnumerator StartSmasher()
	{
		while (true) 
		{
			// E.g. offset 10 alternates between (0,10,0) and (0,-10,0).
			_joint.targetPosition = Vector3.up * positionOffset * direction;
			
			yield return new WaitForSeconds(pauseTime);
			
			direction = -direction;
		}
	}
}
