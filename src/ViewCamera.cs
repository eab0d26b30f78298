/*
 * Wraps the scene camera and relates it to a view plane at world z = 0. The target is where the
 * original forward direction from the camera meets that plane, and zoom is derived from the
 * distance to it. The original forward and rotation are captured in AwakeEx, which the plane
 * calculations depend on. Position changes call SetChanged.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class ViewCamera : InitializationBehaviour
{
	public Vector3 originalForward { get; private set; }
	public Quaternion originalRotation { get; private set; }
	
	public Vector3 position
	{
		get { return cameraTransform.position; }
		set 
		{
			cameraTransform.position = value;
			SetChanged();
		}
	}
	
	private float worldSpaceZoom
	{
		get { return (GetTargetOnPlaneInWorldSpace() - transform.position).magnitude; }
	}
	
	public float planeSpaceZoom
	{
		// Half the world distance; for example, a camera 50 units from its target reports 25.
		get { return worldSpaceZoom / 2; }
	}

	public float fieldOfView
	{
		get { return _camera.fieldOfView; }
	}

	public Rect pixelRect
	{
		get { return _camera.pixelRect; }
	}
	
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		
		_camera = GetComponent<Camera>();
		cameraTransform = _camera.transform;
		originalForward = cameraTransform.forward;
		originalRotation = cameraTransform.rotation;
	}
	
	private Camera _camera;
	private Transform cameraTransform;
	
	//XY-Plane from the world of our ViewPlane; ViewPlane is always centered at 0/0/0 in world space!
	public Vector3 GetTargetOnPlaneInWorldSpace()
	{
		var camPos = transform.position;
		// Scales originalForward so its z cancels the camera's z. With the camera at z −20 and
		// forward (0,0,1), the buffer is (0,0,−20), so the target lands at z 0.
		var buffer = originalForward * (camPos.z / originalForward.z);
		return camPos - buffer;
	}

	public Vector2 GetTargetOnPlaneInPlaneSpace()
	{
		return BridgeController.CoordPlane(GetTargetOnPlaneInWorldSpace());
	}

	private void SetTargetOnPlaneInWorldSpaceWithoutChangingZoom(Vector3 worldSpaceTarget)
	{
		var camPos = transform.position;
		// Reuses the current offset to the plane, so the camera moves parallel to it and its
		// distance to the target is unchanged.
		var buffer = originalForward * (camPos.z / originalForward.z);
		transform.position = worldSpaceTarget + buffer;
		SetChanged();
	}
	
	public void SetTargetOnPlaneInPlaneSpaceWithoutChangingZoom(Vector2 planeSpaceTarget)
	{
		SetTargetOnPlaneInWorldSpaceWithoutChangingZoom(BridgeController.CoordWorld(planeSpaceTarget));
	}
}
