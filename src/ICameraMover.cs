using UnityEngine;

/// <summary>
/// A camera behaviour that CameraMovement hands the player's pan and zoom to.
/// </summary>
public interface ICameraMover
{
	bool isEnabled { get; set; }
	void ScrollCamera(Vector2 delta);
	void Zoom(float deltaZoomOut);
	void StopInertialMovement();
	void BeginDrag();
	void EndDrag();
}
