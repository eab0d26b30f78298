/*
 * Control variant that passes the combined throttle/brake value through and gives no air control.
 */
using UnityEngine;

public class ThrottleBrake : ControlVariant, IControlVariant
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
		return 0.0f;
	}
}
