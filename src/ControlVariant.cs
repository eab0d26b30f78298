/*
 * Base for control variants that read throttle, brake and rotation values from the
 * ThrottleBrakeInput service once initialization finishes.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class ControlVariant : InitializationBehaviour 
{
	protected ThrottleBrakeInput throttleBrakeInput;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService<ThrottleBrakeInput>(out throttleBrakeInput)
		);
	}
}
