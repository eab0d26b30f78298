/*
 * Moves the parent rigidbody's centre of mass to this child and marks it with a small red cube.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // localPosition is in the parent's space, like centerOfMass; needs a parent with a
        // rigidbody.
        transform.parent.rigidbody.centerOfMass = transform.localPosition;
	}

    void OnDrawGizmos()
    {
        Color col = Gizmos.color;
        Gizmos.color = new Color(1f, 0, 0, .5f);
        Gizmos.DrawWireCube(transform.position, new Vector3(0.1f, 0.1f, 0.1f));
        Gizmos.color = col;
    }
}
