/*
 * Control variant that reuses the throttle/brake value as the air translation factor, so throttle
 * also pushes the vehicle while airborne.
 */
using UnityEngine;

public class ThrottleBrakeAirControlTranslation : ControlVariant, IControlVariant
{
	float IControlVariant.GetThrottleBrakeFactor()
	{
		return throttleBrakeInput.throttleBrakeValue;
	}

	float IControlVariant.GetAirControlTranslationFactor()
	{
		return throttleBrakeInput.throttleBrakeValue;
	}

	float IControlVariant.GetAirControlRotationFactor()
	{
		return 0.0f;
	}

	float IControlVariant.GetAirControlAngularAccelerationFactor()
	{
		return 0.0f;
	}
}
