/*
 * Replay camera: it ignores scrolling and extra offset. Each update places it on its original
 * rotation behind the first active VisualCenter, at a distance derived from staticPlaneSpaceZoom.
 */
using UnityEngine;
using System.Linq;

public class ReplayCameraMover : CameraMover 
{	
	[SerializeField]
	private float defaultZoom = 25f;
	
	protected override float GetInitialStaticPlaneSpaceZoom()
	{
		return defaultZoom;
	}
	
	protected override void Scroll(Vector2 delta)
	{}
	
	protected override void UpdateCamera ()
	{
		// A new focus is searched only when the current one is missing or inactive.
		if (focusObject == null || !focusObject.activeInHierarchy)
			focusObject = FindObjectsOfType<VisualCenter>().Select(v => v.gameObject).FirstOrDefault(g => g.activeInHierarchy);
		
		if (focusObject == null)
			return;
		
		Vector3 focusedPosition = focusObject.transform.position;
		viewCamera.transform.rotation = viewCamera.originalRotation;
		// Distance is twice the plane-space zoom, matching ViewCamera's halving; a
		// staticPlaneSpaceZoom of 25 puts it 50 units back.
		viewCamera.transform.position = focusedPosition - viewCamera.originalForward * staticPlaneSpaceZoom * 2f;
	}

	protected override Vector2 GetAdditionalCameraOffset ()
	{
		return Vector2.zero;
	}
	
	private GameObject focusObject;
}
