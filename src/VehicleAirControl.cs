/*
 * Moves a vehicle while airborne from three control factors: a direct rotation about z, a direct
 * shift along world x, and an angular acceleration. Each method returns early when its factor is
 * zero. The two direct moves also move every wheel rigidbody by the same amount so the wheels stay
 * with the body.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleAirControl
{
    public void ApplyAirControlRotation(IControlVariant variant, Rigidbody rigidbody, List<VehicleWheel> wheels, float airControlAngularSpeed)
    {
        float airControlRotationFactor = variant.GetAirControlRotationFactor();
        if (airControlRotationFactor== 0f)
            return;

        // At 45 degrees per second, factor 1 and a 0.02 s step, this turns the body 0.9 degrees
        // about -z.
        float deltaDegrees = airControlAngularSpeed * airControlRotationFactor * Time.deltaTime;
        Quaternion deltaRotation = Quaternion.Euler(0f, 0f, -deltaDegrees);
        rigidbody.MoveRotation(rigidbody.rotation * deltaRotation);
        
        Vector3 vehicleCenterOfMass = rigidbody.worldCenterOfMass;
        ApplyAirControlRotationToWheels(wheels, deltaRotation, vehicleCenterOfMass);
    }

    private void ApplyAirControlRotationToWheels(List<VehicleWheel> wheels, Quaternion deltaRotation, Vector3 vehicleCenterOfMass)
    {
        // Each wheel body is turned by the same delta, and its position is swung around the body's
        // world center of mass.
        for (int i = 0; i < wheels.Count; i++)
        {
            VehicleWheel wheel = wheels[i];
            if (wheel.rigidbody != null)
            {
                wheel.rigidbody.MoveRotation(wheel.rigidbody.rotation * deltaRotation);
                Vector3 vectorFromCenterOfMassToWheel = wheel.rigidbody.position - vehicleCenterOfMass;
                Vector3 newVectorFromCenterOfMassToWheel = deltaRotation * vectorFromCenterOfMassToWheel;
                Vector3 newPosition = vehicleCenterOfMass + newVectorFromCenterOfMassToWheel;
                wheel.rigidbody.MovePosition(newPosition);
            }
        }
    }

    public void ApplyAirControlAngularAcceleration(IControlVariant variant, Rigidbody rigidbody, List<VehicleWheel> wheels, float airControlAngularAcceleration)
    {
        float airControlAngularAccelerationFactor = variant.GetAirControlAngularAccelerationFactor();
        if (airControlAngularAccelerationFactor == 0f)
            return;

        // Converted to radians and applied as acceleration, so mass and inertia don't scale it;
        // unlike the direct moves, it builds angular velocity step after step.
        float deltaAngularAccel = airControlAngularAccelerationFactor * airControlAngularAcceleration * Mathf.Deg2Rad;
        rigidbody.AddTorque(0, 0, -deltaAngularAccel, ForceMode.Acceleration);
    }

	public void ApplyAirControlTranslation(IControlVariant variant, Rigidbody rigidbody, List<VehicleWheel> wheels, float airControlSpeed)
    {
        float airControlTranslationFactor = variant.GetAirControlTranslationFactor();
        if (airControlTranslationFactor == 0f)
            return;

		float deltaLocalX = airControlSpeed * airControlTranslationFactor * Time.deltaTime;
		float remainingJump = -rigidbody.velocity.x * Time.deltaTime;

		// The shift is dropped when it plus this step's travel along -x is negative. Speed 10,
		// factor -1 and a 0.02 step give -0.2, and an x velocity of 5 adds -0.1, so nothing moves.
		if (deltaLocalX + remainingJump < 0f)
		{
			deltaLocalX = 0f;
		}

        Vector3 deltaTranslation = new Vector3(-deltaLocalX, 0, 0f);
        rigidbody.MovePosition(rigidbody.position + deltaTranslation);

		ApplyAirControlTranslationToWheels(wheels, deltaTranslation);
    }

	private void ApplyAirControlTranslationToWheels(List<VehicleWheel> wheels, Vector3 deltaTranslation)
	{
		for (int i = 0; i < wheels.Count; i++)
        {
            VehicleWheel wheel = wheels[i];
            if (wheel.rigidbody != null)
                wheel.rigidbody.MovePosition(wheel.rigidbody.position + deltaTranslation);
        }
	}
}
