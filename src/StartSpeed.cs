/*
 * Control variant whose throttle comes from the StartSpeedInput singleton's slider value, with all
 * air control factors at 0.
 */
using UnityEngine;

public class StartSpeed : MonoBehaviour, IControlVariant
{
	float IControlVariant.GetThrottleBrakeFactor()
	{
		return StartSpeedInput.Instance.throttleValue;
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
