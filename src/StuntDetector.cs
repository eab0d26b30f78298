using System.Collections;
using UnityEngine;
using TordeRel;

// Base class for all script sub components of Vehicle that are responsible for stunt detection.

public class StuntDetector : InitializationBehaviour
{
    protected Vehicle vehicle;
    protected Rigidbody vehicleRigidbody;
    protected StuntScorer stuntScorer;
    protected Scoring scoring;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out stuntScorer), GetService(out scoring));
        vehicle = GetComponent<Vehicle>();
        vehicleRigidbody = vehicle.rigidbody;
    }

    /// <summary>
    /// Detection is reset on every enable, so state from an earlier run does not carry over into a
    /// new one.
    /// </summary>
    protected override void OnEnableEx()
    {
        vehicle.FixedUpdated += OnVehicleFixedUpdated;
        ResetDetection();
    }

    protected override void OnDisableEx()
    {
        vehicle.FixedUpdated -= OnVehicleFixedUpdated;
    }

    /// <summary>
    /// Fixed update is handled in three different ways:
    /// If the result for this level is already decided, don't do any logic.
    /// Otherwise the pre explosion detection is always updated.
    /// The normal FixedUpdateDetector is only updated as long as the vehicle has not exploded.
    /// </summary>
    private void OnVehicleFixedUpdated()
    {
        // The pre-explosion check runs first, so it still sees the frame in which the vehicle
        // explodes.
        if (scoring.isResultDecided) return;
        PreExplosionFixedUpdateDetector();
        if (vehicle.isExploded) return;
        FixedUpdateDetector();
    }

    protected virtual void FixedUpdateDetector()
    {
        // Override in subclasses
    }

    protected virtual void PreExplosionFixedUpdateDetector()
    {
        // Override in subclasses
    }

    protected virtual void ResetDetection()
    {
        // Override in subclasses
    }
}
