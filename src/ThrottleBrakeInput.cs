/*
 * Reads throttle, brake and front/back rotation from keys, on-screen buttons or the Throttle and
 * Brake axes each frame. It ramps each press through DigitalToAnalogInput and combines them into a
 * signed throttleBrakeValue and rotationValue in [-1,1]. When nothing is pressed these return to 0
 * at each input's go-back speed. AccelerationBegan and BrakingBegan fire on the frame a press
 * starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class ThrottleBrakeInput : InitializationBehaviour 
{
	public VehicleInput throttle;
	public VehicleInput brake;

	public VehicleInput frontRotation;
	public VehicleInput backRotation;

	public float throttleBrakeValue { get; private set; }
	public float rotationValue { get; private set; }

	public event Action AccelerationBegan;
	public event Action BrakingBegan;

	public bool isUserAccelerating { get; private set; }
	public bool isUserBraking { get; private set; }

	void Update()
	{
		bool wasUserAccelerating = isUserAccelerating;
		bool wasUserBraking = isUserBraking;

		isUserAccelerating = Input.GetKey(throttle.key) || throttle.isHoldingButton || Input.GetAxis("Throttle") > 0.0f;
		isUserBraking = Input.GetKey(brake.key) || brake.isHoldingButton || Input.GetAxis("Brake") > 0.0f;

		throttle.digitalToAnalogInput.Update(isUserAccelerating);
		brake.digitalToAnalogInput.Update(isUserBraking);
		// The Throttle and Brake axes also drive front and back rotation, so one axis feeds both
		// values.
		frontRotation.digitalToAnalogInput.Update(Input.GetKey(frontRotation.key) || frontRotation.isHoldingButton || Input.GetAxis("Throttle") > 0.0f);
		backRotation.digitalToAnalogInput.Update(Input.GetKey(backRotation.key) || backRotation.isHoldingButton || Input.GetAxis("Brake") > 0.0f);

		// Values are updated before the events fire, so handlers see this frame's values.
		this.UpdateThrottleBrakeValue();
		this.UpdateRotationValue();

		// Fires only on the rising edge, so holding the input raises the event once.
		if(!wasUserAccelerating && isUserAccelerating)
		{
			if(AccelerationBegan != null)
			{
				AccelerationBegan();
			}
		}

		if(!wasUserBraking && isUserBraking)
		{
			if(BrakingBegan != null)
			{
				BrakingBegan();
			}
		}
	}

	void UpdateThrottleBrakeValue()
	{
		float brakeValue = brake.digitalToAnalogInput.value;
		// Brake wins over throttle: holding both gives a negative value.
		if(brakeValue > 0.0f)
		{
			throttleBrakeValue = -brakeValue;
			return;
		}

		float throttleValue = throttle.digitalToAnalogInput.value;
		if(throttleValue > 0.0f)
		{
			throttleBrakeValue = throttleValue;
			return;
		}

		// Reached only when neither input is pressed, because DigitalToAnalogInput resets to 0 on
		// release.
		if(this.throttleBrakeValue == 0.0f)
		{
			return;
		}

		float goBackToNeutralAmount;
		if(throttleBrakeValue < 0.0f)
		{
			goBackToNeutralAmount = Time.deltaTime * this.brake.currentGoBackToDefaultSpeed;
			// Snaps to 0 instead of overshooting: at 1 unit/s and 0.1 s per frame, -0.5 goes to
			// -0.4 and reaches 0 after five frames.
			if(goBackToNeutralAmount > -this.throttleBrakeValue)
			{
				this.throttleBrakeValue = 0.0f;
			}
			else
			{
				this.throttleBrakeValue += goBackToNeutralAmount;
			}
		}
		else
		{
			goBackToNeutralAmount = Time.deltaTime * this.throttle.currentGoBackToDefaultSpeed;
			if(goBackToNeutralAmount > this.throttleBrakeValue)
			{
				this.throttleBrakeValue = 0.0f;
			}
			else
			{
				this.throttleBrakeValue -= goBackToNeutralAmount;
			}
		}
	}

	void UpdateRotationValue()
	{
		float backRotationValue = backRotation.digitalToAnalogInput.value;
		// Back rotation wins over front rotation, mirroring the brake priority above.
		if(backRotationValue > 0.0f)
		{
			rotationValue = -backRotationValue;
			return;
		}

		float frontRotationValue = frontRotation.digitalToAnalogInput.value;
		if(frontRotationValue > 0.0f)
		{
			rotationValue = frontRotationValue;
			return;
		}

		if(this.rotationValue == 0.0f)
		{
			return;
		}

		float goBackToNeutralAmount;
		if(rotationValue < 0.0f)
		{
			// Same return to neutral as throttle/brake, using each rotation input's go-back speed.
			goBackToNeutralAmount = Time.deltaTime * this.backRotation.currentGoBackToDefaultSpeed;
			if(goBackToNeutralAmount > -this.rotationValue)
			{
				this.rotationValue = 0.0f;
			}
			else
			{
				this.rotationValue += goBackToNeutralAmount;
			}
		}
		else
		{
			goBackToNeutralAmount = Time.deltaTime * this.frontRotation.currentGoBackToDefaultSpeed;
			if(goBackToNeutralAmount > this.rotationValue)
			{
				this.rotationValue = 0.0f;
			}
			else
			{
				this.rotationValue -= goBackToNeutralAmount;
			}
		}
	}
}
