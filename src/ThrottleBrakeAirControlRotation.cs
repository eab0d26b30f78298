/*
 * Control variant that passes throttle/brake through and uses the rotation value directly as the
 * air control rotation factor.
 */
using UnityEngine;

public class ThrottleBrakeAirControlRotation : ControlVariant, IControlVariant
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
		return throttleBrakeInput.rotationValue;
	}

	float IControlVariant.GetAirControlAngularAccelerationFactor()
	{
		return 0.0f;
	}
}
