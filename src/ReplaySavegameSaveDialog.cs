/*
 * Saves the current replay under a given name and chooses where its score comes from. Two events
 * drive that choice. Starting a new recording clears replaySavegameForResult, so the live Scoring
 * values are used. Loading a replay savegame stores that savegame, so its recorded score and
 * result are reused. Saving creates the entry on the level, serializes the player's current
 * replay, writes the data and then the metadata, and reports the save to the stunts tracker.
 */
using System.Collections;
using TordeRel;
using TordeRel.Replay;
public class ReplaySavegameSaveDialog : SavegameSaveDialog
{
    private ReplaySavegameStorage replaySavegameStorage ;
    private ReplaySavegameLoader replaySavegameLoader ;
    private Scoring scoring ;
    private ReplayRecording replayRecording ;
    private IReplayPlayer replayPlayer;
    private IReplaySerializer replaySerializer;
    private StuntsTracker stuntsTracker;
    [Injected]
    private IBinding<Level> levelBinding ;

    /// <summary>
    /// Null means the save takes its score from live Scoring. A non-null value means the score and
    /// result are copied from this loaded replay.
    /// </summary>
    private ReplaySavegame replaySavegameForResult ;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll
                (base.AwakeEx(),
                GetService(out levelBinding),
                GetService(out replaySavegameStorage),
                GetService(out replaySavegameLoader),
                GetService(out scoring),
                GetService(out replayRecording),
                GetService(out replayPlayer),
                GetService(out replaySerializer),
                GetService(out stuntsTracker))  ;

        // These handlers are subscribed only after WaitAll, so both services are already assigned.
        replayRecording.BeforeStarted += UseScoringResult;
        replaySavegameLoader.Loaded += UseLoadedReplaySavegameResult;
    }

    protected override void OnDestroyEx() {
        // The null checks cover destruction before AwakeEx has assigned these services.
        if(replayRecording != null) {
            replayRecording.BeforeStarted -= UseScoringResult;
        }
        if(replaySavegameLoader != null) {
            replaySavegameLoader.Loaded -= UseLoadedReplaySavegameResult;
        }
        base.OnDestroyEx();
    }

    private void UseScoringResult() {
        replaySavegameForResult = null;
    }
    private void UseLoadedReplaySavegameResult(ReplaySavegame replaySavegame) {
        replaySavegameForResult = replaySavegame;
    }

# pragma warning disable 618
    protected override void CreateNewSavegame( string name )
    {
        int score ;
        ScoringResult scoreResult ;
        // Example: after loading a replay scored 500 and playing it back, saving records 500
        // rather than the live Scoring total. A new recording resets this to live scoring.
        if(replaySavegameForResult == null) {
            score = scoring.totalScore;
            scoreResult = scoring.result;
        }
        else {
            score = replaySavegameForResult.score;
            scoreResult = replaySavegameForResult.scoringResult;
        }
        Level level = levelBinding.Data;
        ReplaySavegame replaySavegame = level.CreateReplaySavegame(name, score, scoreResult);
        IReplay replay = replayPlayer.GetReplay();
        byte[] serializedReplay = replaySerializer.Serialize(replay);
        replaySavegameStorage.WriteSavegame(replaySavegame, serializedReplay) ;
        replaySavegameStorage.WriteSavegameMetaData() ;
        stuntsTracker.TrackReplaySaved(level);
    }
# pragma warning restore 618

    public override string GetHeader()
    {
        return localizer.Text("LC_SaveReplay_Header");
    }

    public override string GetNameLocalizationKey()
    {
        return "LC_SaveReplay_FilePrefix";
    }
}
