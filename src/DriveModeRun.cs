using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

/// <summary>
/// Triggers the <see cref="Started"/>-event once the next run begins (and the first once the
/// level starts). It will only emit once per run, i.e. once the level is started again with the
/// same run, it will not emit.
/// </summary>
public class DriveModeRun : InitializationBehaviour
{
    public event Action Started;
    
    private Vehicles vehicles;
    private ThrottleBrakeInput throttleBrakeInput;
    private bool isRunning;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out vehicles),
            GetService(out throttleBrakeInput));
        
        // Throttle or brake input starts a run. StartRun ignores either one while a run is already
        // active, so Started fires once per run.
        throttleBrakeInput.AccelerationBegan += StartRun;
        throttleBrakeInput.BrakingBegan += StartRun;
        // Spawning vehicles ends the run, so the next throttle or brake input raises Started
        // again.
        vehicles.VehiclesSpawned += StopRun;
    }

    protected override void OnDestroyEx()
    {
        if (vehicles != null)
        {
            vehicles.VehiclesSpawned -= StopRun;
        }
        if (throttleBrakeInput != null)
        {
            throttleBrakeInput.AccelerationBegan -= StartRun;
            throttleBrakeInput.BrakingBegan -= StartRun;
        }

        base.OnDestroyEx();
    }

    private void StartRun()
    {
        if (!isRunning)
        {
            isRunning = true;
            if (Started != null)
            {
                Started();
            }
        }
    }

    /// <summary>
    /// The vehicle list is not used; only the running flag is reset.
    /// </summary>
    private void StopRun(List<Vehicle> vehicles)
    {
        isRunning = false;
    }
}
