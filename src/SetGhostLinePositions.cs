/*
 * Editor context-menu helper that copies this object's position and its child End's position into
 * the line renderer's first two points.
 */
using UnityEngine;

public class SetGhostLinePositions : MonoBehaviour
{
	[ContextMenu("Set Line Positions")]
	public void SetLinePositions()
	{
		var start = transform.position;
		var end = transform.FindChild("End").position;
		GetComponent<LineRenderer>().SetPosition(0, start);
		GetComponent<LineRenderer>().SetPosition(1, end);
	}
}
