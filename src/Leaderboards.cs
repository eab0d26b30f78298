using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;
using System.Collections;

public class Leaderboards : InitializationBehaviour
{
    private Levels levels;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out levels)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Global Score
        if (HasChanged(levels))
        {
            // Reported on every change of the levels service, after rounding.
            long score = AdjustScore(levels.globalScore);
            GamersNetwork.ReportLeaderboardScore("globalscore", score);
        }
    }

    public static long AdjustScore(long score)
    {
        // Rounding to prevent shuffle of players when new leaderboard entries arrive.
        // Round down to hundreds, i.e.: 17890 -> 17800

        // scores < 10000 are not changed (e.g. to show the score contributions of the first trucks
        // for a given location type), i.e. 7890 -> 7890
        if (score < 10000)
        {
            return score;
        }
        // A two-digit suffix derived from the rounded score is added,
        // so the reported score only changes when the rounded score changes
        var integerPart = (score/100)*100;
        var mantissa = (long)(Mathf.Sqrt(integerPart/100f)%1*100);
        return integerPart + mantissa;
    }
}
