/*
 * Keeps two lists: stunts already scored in the current drive, and air stunts queued while the
 * vehicle is airborne. Detectors queue air stunts, then ValidateAirStunts moves them into the
 * scored list, or InvalidateAirStunts discards them; both raise events. Totals scan the scored
 * list by type, so subtypes count toward their base types. Transitions into Drive clear the scored
 * list, and vehicle spawns clear the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using System;

// Attach this script as a component to the GameObject GameRoot.
// The StuntScorer is responsible for awarding the player points for positive actions in drive mode.

public class StuntScorer : InitializationBehaviour
{
    /// <summary>
    /// Readonly reference, but the list itself is public and mutable; Scoring reads totals derived
    /// from it.
    /// </summary>
    public readonly List<Stunt> stunts = new List<Stunt>();

    /// <summary>
    /// Pending air stunts; they add nothing to totals until validated.
    /// </summary>
    private List<AirStunt> _queuedAirStunts = new List<AirStunt>();

    public int flipThresholdAngle = 220;

    public int frontFlipScore = 2200;

    public int backFlipScore = 2200;

    public float minFrontFlipAngle = 250;

    public float maxFrontFlipAngle = 360;

    public float minBackFlipAngle = 0;

    public float maxBackFlipAngle = 110;

    public float minFlipRotation = 190;

    public int greenStarScore = 1000;

    LevelStateMachine levelStateMachine;

    Vehicles vehicles;

    public event Action<AirStunt> AirStuntQueued;

    public event Action<int> AirStuntsFailed;

    public event Action<int> AirStuntsSucceeded;

    public event Action<int> FlipsSucceeded;

    public Action<float> AirTimeScored;

    public event Action GreenStarCollected;

    /// <summary>
    /// Includes Frontflip, Backflip and any plain Flip, because matching uses IsAssignableFrom.
    /// </summary>
    public int totalFlipsScore
    {
        get { return GetStuntScore(typeof(Flip)); }
    }

    public int totalFlips
    {
        get { return GetStuntCount(typeof(Flip)); }
    }

    public int totalAirtimeScore
    {
        get { return GetStuntScore(typeof(AirTime)); }
    }

    /// <summary>
    /// Sums airborne time, not score, over AirTime entries only.
    /// </summary>
    public int totalAirtime
    {
        get
        {
            int totalAirtime = 0;
            foreach (Stunt stunt in stunts)
            {
                AirTime airTime = stunt as AirTime;
                if (airTime != null)
                    totalAirtime += airTime.time;
            }
            return totalAirtime;
        }
    }

    public int totalStarsScore
    {
        get { return GetStuntScore(typeof(GreenStar)); }
    }

    public int totalGreenStars
    {
        get { return GetStuntCount(typeof(GreenStar)); }
    }

    public bool hasQueuedAirStunts
    {
        get { return _queuedAirStunts.Count > 0; }
    }

    /// <summary>
    /// Score at stake if the pending air stunts are validated or lost.
    /// </summary>
    public int queuedAirStuntsScore
    {
        get
        {
            int score = 0;
            foreach (AirStunt stunt in _queuedAirStunts)
                score += stunt.score;
            return score;
        }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateMachine),
            GetService(out vehicles)
        );
        vehicles.VehiclesSpawned += OnVehiclesSpawned;
        // Every transition into Drive starts the scored list empty.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, ClearStunts));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, ClearStunts));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, ClearStunts));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, ClearStunts));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, ClearStunts));
    }

    protected override void OnDestroyEx()
    {
        if (levelStateMachine != null)
            levelStateMachine.Remove(ClearStunts);
        if (vehicles != null)
            vehicles.VehiclesSpawned -= OnVehiclesSpawned;
        base.OnDestroyEx();
    }

    /// <summary>
    /// Clears only the scored list; pending air stunts are left for ClearAirStunts or the next
    /// vehicle spawn.
    /// </summary>
    private void ClearStunts()
    {
        stunts.Clear();
        SetChanged();
    }

    /// <summary>
    /// Example: typeof(Flip).IsAssignableFrom(Backflip) is true, so a Backflip counts here; an
    /// AirTime does not.
    /// </summary>
    private int GetStuntScore(Type type)
    {
        int score = 0;
        foreach (Stunt stunt in stunts)
            if (type.IsAssignableFrom(stunt.GetType()))
                score += stunt.score;
        return score;
    }

    private int GetStuntCount(Type type)
    {
        int count = 0;
        foreach (Stunt stunt in stunts)
            if (type.IsAssignableFrom(stunt.GetType()))
                count++;
        return count;
    }

    /// <summary>
    /// Stored only; nothing reaches the totals until ValidateAirStunts runs.
    /// </summary>
    public void QueueAirStunt(AirStunt airStunt)
    {
        _queuedAirStunts.Add(airStunt);
        if (AirStuntQueued != null)
            AirStuntQueued(airStunt);
    }

    /// <summary>
    /// Example: a queue of Frontflip 2200 and AirTime 1500 gives flips 1 and score 3700, and
    /// AirTimeScored gets the time. Both summary events fire even when the queue is empty.
    /// </summary>
    public void ValidateAirStunts()
    {
        int score = 0;
        int flips = 0;
        foreach (AirStunt stunt in _queuedAirStunts)
        {
            // A plain Flip is not counted here, though totalFlips counts it.
            if (stunt is Frontflip || stunt is Backflip)
                flips++;
            AirTime airTime = stunt as AirTime;
            if (airTime != null && AirTimeScored != null)
                AirTimeScored(airTime.time);
            score += stunt.score;
            ScoreAirStunt(stunt);
        }
        if (FlipsSucceeded != null)
            FlipsSucceeded(flips);
        if (AirStuntsSucceeded != null)
            AirStuntsSucceeded(score);
        _queuedAirStunts.Clear();
    }

    /// <summary>
    /// The queue is cleared before AirStuntsFailed fires, so handlers see no pending stunts.
    /// </summary>
    public void InvalidateAirStunts()
    {
        int score = 0;
        foreach (AirStunt stunt in _queuedAirStunts)
            score += stunt.score;
        _queuedAirStunts.Clear();
        if (AirStuntsFailed != null)
            AirStuntsFailed(score);
    }

    /// <summary>
    /// Discards pending stunts without raising any event.
    /// </summary>
    public void ClearAirStunts()
    {
        _queuedAirStunts.Clear();
    }

    /// <summary>
    /// Green stars bypass the queue and are scored immediately.
    /// </summary>
    public void AddGreenStarStunt(GreenStar stunt)
    {
        stunts.Add(stunt);
        if (GreenStarCollected != null)
            GreenStarCollected();
        SetChanged();
    }

    private void ScoreAirStunt(AirStunt stunt)
    {
        stunts.Add(stunt);
        SetChanged();
    }

    /// <summary>
    /// A new spawn drops air stunts left pending from the previous vehicle.
    /// </summary>
    private void OnVehiclesSpawned(List<Vehicle> vehicles)
    {
        _queuedAirStunts.Clear();
    }
}
