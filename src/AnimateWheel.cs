/*
 * Drives a wheel's Animator playback speed from the vehicle's local forward speed each frame.
 * While the wheel touches ground it copies that speed; in the air the last speed fades out.
 */
using UnityEngine;

public class AnimateWheel : MonoBehaviour
{
	[Tooltip("Tweak this value to match the visual rotation to the movement")]
	[SerializeField] float speedFactor = 1.0f;

	float speedDampingFactor = 0.2f;

	Animator _animator;
	Vehicle _vehicle;
	VehicleWheel _wheel;
	float _lastSpeed;

	void Awake()
	{
		_animator = GetComponent<Animator>();
		_wheel = GetComponentInParent<VehicleWheel>();
		_vehicle = _wheel.transform.parent.GetComponentInChildren<Vehicle>();
		
		if (!_animator)
		{
			Debug.LogError("AnimateWheel requires Animator");
		}
	}
	
	void LateUpdate()
	{
		if (_wheel.HasGroundContact)
		{
			_lastSpeed = _vehicle.localSpeed.x;
		}
		else
		{
			// Exponential fade: with speedDampingFactor 0.2, five airborne seconds leave e^-1,
			// about 37% of the last grounded speed.
			_lastSpeed *= Mathf.Exp(-Time.deltaTime * speedDampingFactor);
		}
	
		if (_animator)
		{
			_animator.speed = (_lastSpeed) / _vehicle.MaxSpeed * speedFactor;
		}
	}
}
