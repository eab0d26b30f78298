/*
 * Acts as the single IControlVariant the vehicle queries, forwarding each call to the variant
 * ControlVariantSelector activates at the end of AwakeEx. Each getter also stores its last
 * returned value in a field. The getters need AwakeEx to have finished, because variant is null
 * until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class VehicleControls : InitializationBehaviour, IControlVariant
{
	IControlVariant variant;
	ControlVariantSelector variantSelector;

	float throttleBrakeFactor;
	float airControlTranslationFactor;
	float airControlRotationFactor;
	float airControlAngularAccelerationFactor;

	float IControlVariant.GetThrottleBrakeFactor()
	{
		throttleBrakeFactor = variant.GetThrottleBrakeFactor();
		return throttleBrakeFactor;
	}

	float IControlVariant.GetAirControlTranslationFactor()
	{
		airControlTranslationFactor = variant.GetAirControlTranslationFactor();
		return airControlTranslationFactor;
	}

	float IControlVariant.GetAirControlRotationFactor()
	{
		airControlRotationFactor = variant.GetAirControlRotationFactor();
		return airControlRotationFactor;
	}

	float IControlVariant.GetAirControlAngularAccelerationFactor()
	{
		airControlAngularAccelerationFactor = variant.GetAirControlAngularAccelerationFactor();
		return airControlAngularAccelerationFactor;
	}

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<ControlVariantSelector>(out variantSelector)
		);
		variant = variantSelector.GetVariant();
	}
}
