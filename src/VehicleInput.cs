/*
 * Settings for one input: its key, its analog ramp, an on-screen button flag that is not
 * serialized, and the speed its value returns to neutral.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleInput
{
	public KeyCode key;
	public DigitalToAnalogInput digitalToAnalogInput;
	[NonSerialized] public bool isHoldingButton;

	[SerializeField] float goBackToDefaultSpeed = 1.0f;

	public float currentGoBackToDefaultSpeed { get { return this.goBackToDefaultSpeed; } } 
}
