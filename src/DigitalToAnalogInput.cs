/*
 * Turns an on/off press into a value in [0,1] that ramps up by sensitivity per second while
 * pressed and drops straight to 0 when released.
 */
using System;
using UnityEngine;
using TordeRel;

[Serializable]
public class DigitalToAnalogInput
{
	[Range(0f, 1000f)]
	[Tooltip("Speed in units/s that the output value moves towards one.")]
	public float sensitivity = 3.0f;

	public float value { get; private set; }

	public void Update(bool isPressed)
	{
		float deltaTime = Time.deltaTime;
		if(isPressed)
		{
			// With sensitivity 3 the value reaches 1 after about a third of a second of holding;
			// the clamp keeps it there.
			value += deltaTime * sensitivity;
		}
		else
		{
			value = 0.0f;
		}
		value = Mathf.Clamp01(value);
	}
}
