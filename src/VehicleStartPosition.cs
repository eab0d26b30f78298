/*
 * Context-menu helper that casts a ray up to 10 units down from this object. It moves every direct
 * child to the hit height while keeping x and z, and moves nothing if no ground is hit.
 */
using UnityEngine;

public class VehicleStartPosition : MonoBehaviour 
{
	[ContextMenu("Project children to floor")]
	public void ProjectChildrenToFloor()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 10f))
		{
			Vector3 hitPosition = hit.point;
			foreach(Transform child in transform)
			{
				Vector3 position = child.position;
				position.y = hitPosition.y;
				child.position = position;
			}
		}
	}
}
