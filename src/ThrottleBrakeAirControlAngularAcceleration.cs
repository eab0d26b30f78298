/*
 * Control variant that uses throttle/brake on the ground and the negated rotation value as the air
 * angular acceleration factor; a back rotation press of 0.5 yields +0.5.
 */
using UnityEngine;

public class ThrottleBrakeAirControlAngularAcceleration : ControlVariant, IControlVariant
{
	float IControlVariant.GetThrottleBrakeFactor()
	{
		return throttleBrakeInput.throttleBrakeValue;
	}

	float IControlVariant.GetAirControlTranslationFactor()
	{
		return 0.0f;
	}

	float IControlVariant.GetAirControlRotationFactor()
	{
		return 0.0f;
	}

	float IControlVariant.GetAirControlAngularAccelerationFactor()
	{
		return -throttleBrakeInput.rotationValue;
	}
}
