/*
 * Drives a wheel's throttle particles from player input once initialization has found the
 * ThrottleBrakeInput service.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class WheelEffect : InitializationBehaviour
{
    private VehicleWheel _wheel;
    private ParticleSystem throttleParticleSystem;
	private ThrottleBrakeInput throttleBrakeInput;
	
    protected override IEnumerable AwakeEx ()
    {
        yield return WaitAll
		(
            base.AwakeEx(),
			this.GetService(out throttleBrakeInput)
			
		);
		
        _wheel = GetComponentInParent<VehicleWheel>();
        throttleParticleSystem = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        // Emission is reset to 0 each frame and set to 15 only while the wheel touches the ground
        // and the player is accelerating or braking.
        throttleParticleSystem.emissionRate = 0;
        if (_wheel.HasGroundContact)
        {
            if (throttleBrakeInput.isUserAccelerating || throttleBrakeInput.isUserBraking)
            {
                throttleParticleSystem.emissionRate = 15;
            }
        }
    }
}
