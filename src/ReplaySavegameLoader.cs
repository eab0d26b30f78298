/*
 * Plays a stored replay inside a level. It switches the level state machine to
 * levelStateAfterLoad, deserializes the stored data, starts the replay player, records the watch
 * with the stunts tracker and raises Loaded. Loads come from callers through ISavegameLoader, or
 * happen once on their own when the level loader holds a load intention and the state has reached
 * Replay. ReplaySavegameLoaderStateAfterLoad rewrites levelStateAfterLoad on state transitions.
 */
using TordeRel;
using TordeRel.Replay;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplaySavegameLoader : InitializationBehaviour, ISavegameLoader
{
    public event Action<ReplaySavegame> Loaded;

    /// <summary>
    /// NonSerialized keeps Unity from storing an inspector value, so the field starts as Replay on
    /// each instance.
    /// </summary>
    [NonSerialized]
    public LevelState levelStateAfterLoad = LevelState.Replay;

    [Injected]
    private ReplaySavegameStorage replaySavegameStorage;
    private IReplayPlayer replayPlayer;
    private IReplaySerializer replaySerializer;
    private LevelStateMachine levelStateMachine;
    private StuntsTracker stuntsTracker;
    private IBinding<Level> levelBinding;
    private LevelLoader levelLoader;
    /// <summary>
    /// Guards the automatic load so that the intended replay starts only once per instance.
    /// </summary>
    private bool isIntendedReplayLoaded;

    void ISavegameLoader.Load(ISavegame savegame)
    {
        // The state is assigned only when it differs, so a load made while already in the target
        // state does not reassign it.
        if (levelStateMachine.state != levelStateAfterLoad)
        {
            levelStateMachine.state = levelStateAfterLoad;
        }

        var replaySavegame = (ReplaySavegame)savegame;
        var data = replaySavegameStorage.LoadSavegame(replaySavegame);
        var replay = replaySerializer.Deserialize(data);
        
        replayPlayer.SetReplay(replay);
        replayPlayer.Play();

        stuntsTracker.TrackReplayWatched(levelBinding.Data);

        if (Loaded != null)
        {
            Loaded(replaySavegame);
        }
    }

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out replaySavegameStorage),
            GetService(out replayPlayer),
            GetService(out replaySerializer),
            GetService(out levelStateMachine),
            GetService(out stuntsTracker),
            GetService(out levelBinding),
            GetService(out levelLoader));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // A level loaded to watch a replay plays it once, when it has entered Replay.
        if (!isIntendedReplayLoaded && levelLoader.levelLoadIntention != null && levelStateMachine.state == LevelState.Replay)
        {
            // The flag is set before Load, so a service change raised during Load cannot start the
            // same replay again.
            isIntendedReplayLoaded = true;
            ((ISavegameLoader)this).Load(levelLoader.levelLoadIntention.replaySavegame);
        }
    }
}
