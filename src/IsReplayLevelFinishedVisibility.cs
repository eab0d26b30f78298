using TordeRel;
using System.Collections;

/// <summary>
/// Shows its element only for replays whose scoring result is LevelSolved.
/// </summary>
public class IsReplayLevelFinishedVisibility : Visibility
{
    [Injected]
    private IBinding<ReplaySavegame> replaySavegame;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out replaySavegame));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(replaySavegame))
        {
            SetVisible(replaySavegame.Data.scoringResult == ScoringResult.LevelSolved);
        }
    }
}
