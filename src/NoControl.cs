/*
 * Control variant that gives the vehicle no input: every factor is 0.
 */
using UnityEngine;

public class NoControl : MonoBehaviour, IControlVariant
{
	float IControlVariant.GetThrottleBrakeFactor()
	{
		return 0.0f;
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
