/*
 * Scrolls the camera vertically when a joint is selected and the opposite way when it is
 * deselected, only if StuntsInput enables finger offset. The move runs as a coroutine spread over
 * fixed steps. A new move stops the previous one, and the movement halts once the bridge
 * simulation is running.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class FingerOffsetCamera : InitializationBehaviour
{
	CoroutineEx _moveCameraCoroutine;
	Vector2 planeFocusPosition;

	BridgeController bridgeController;
	ViewCamera viewCamera;
	CameraMovement cameraMovement;
	JointMover jointMover;
	StuntsInput stuntsInput;
	ConstructionPlane constructionPlane;
	
	protected override IEnumerable AwakeEx() 
	{
		yield return WaitAll(
			base.AwakeEx(),
				
			this.GetService(out bridgeController),
			this.GetService(out viewCamera),
			this.GetService(out cameraMovement),
			this.GetService(out stuntsInput),
			this.GetService(out jointMover)
			);

		jointMover.JointSelected += OnJointSelected;
		jointMover.JointDeselected += OnJointDeselected;
	}

	private void OnJointSelected(JointMovement jointMovement)
	{
		MoveCamera(GetOffset(), 0.1f);
	}

	private void OnJointDeselected(JointMovement jointMovement)
	{
		MoveCamera(-GetOffset(), 0.1f);
	}
	
	private float GetOffset()
	{
		// Offset grows linearly with zoom and is clamped: zoom 10 or less gives 0.5, 35 or more
		// gives 2, and 22.5 gives 1.25.
		float factor = Mathf.InverseLerp(10f, 35f, viewCamera.planeSpaceZoom);
		float offset = Mathf.Lerp(0.5f, 2f, factor);
		return offset;
	}

	private void MoveCamera(float yOffset, float time)
	{
		if (stuntsInput.UseFingerOffset())
		{
			if (_moveCameraCoroutine != null)
				_moveCameraCoroutine.Stop();
		
			_moveCameraCoroutine = StartCoroutine(MoveCameraCoroutine(new Vector2(0f, yOffset), time));
		}
	}
	
	private IEnumerable MoveCameraCoroutine(Vector2 offset, float time)
	{
		// For example, 0.1 s with a fixed step of 0.02 s gives 5 steps, each scrolling a fifth of
		// the offset.
		int steps = Mathf.RoundToInt(time / Time.fixedDeltaTime);
		Vector2 offsetStep = offset / steps;
		
		// A stopped or interrupted move leaves the camera only partly shifted, because the steps
		// already applied are not undone.
		while(steps > 0 && !bridgeController.isSimulationRunning)
		{
			steps--;
			cameraMovement.ScrollCamera(-offsetStep);
			yield return new WaitForFixedUpdate();
		}
	}
}
