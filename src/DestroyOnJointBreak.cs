/*
 * When a joint on this object breaks, spawns the optional effect and hides the object and disables
 * its collider without destroying it.
 */
using UnityEngine;

public class DestroyOnJointBreak : MonoBehaviour 
{
	public Transform effect;

	private void OnJointBreak(float breakForce)
	{
		if(effect!=null)
		{
			Instantiate(effect,transform.position,Quaternion.identity);
		}
		
		renderer.enabled = false;
		GetComponent<Collider>().enabled = false;
	}
}
