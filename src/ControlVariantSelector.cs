/*
 * Picks one control variant component from the level's control setting and makes it the only
 * enabled IControlVariant on this GameObject. The LevelController service must be resolved in
 * AwakeEx before GetVariant is called, because the switch reads its controlsVariant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

/// <summary>
/// Selects which IControlVariant to activate
/// </summary>
public class ControlVariantSelector : InitializationBehaviour 
{
	LevelController levelController;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<LevelController>(out levelController)
		);
	}

	public IControlVariant GetVariant()
	{
		IControlVariant variantToActivate;
		// Each setting maps to a component on this same GameObject; if that component is missing
		// GetComponent yields null and enabling it below throws. An unlisted setting throws
		// InvalidOperationException.
		switch(levelController.controlsVariant)
		{
		case ControlVariantSetting.NoControl:
			variantToActivate = GetComponent<NoControl>();
			break;
		case ControlVariantSetting.StartSpeed:
			variantToActivate = GetComponent<StartSpeed>();
			break;
		case ControlVariantSetting.ThrottleBrake:
			variantToActivate = GetComponent<ThrottleBrake>();
			break;
		case ControlVariantSetting.ThrottleBrakeAirControlRotation:
			variantToActivate = GetComponent<ThrottleBrakeAirControlRotation>();
			break;
		case ControlVariantSetting.ThrottleBrakeAirControlTranslation:
			variantToActivate = GetComponent<ThrottleBrakeAirControlTranslation>();
			break;
		case ControlVariantSetting.ThrottleBrakeAirControlAngularAcceleration:
			variantToActivate = GetComponent<ThrottleBrakeAirControlAngularAcceleration>();
			break;
		default:
			throw new InvalidOperationException();
		}

		// Every IControlVariant here is disabled first, including the chosen one, so the enable
		// that follows must come after this loop.
		MonoBehaviour[] components = GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour component in components)
		{
			if(typeof(IControlVariant).IsAssignableFrom(component.GetType()))
			{
				component.enabled = false;
			}
		}
		(variantToActivate as MonoBehaviour).enabled = true;

		return variantToActivate;
	}
}
