/*
 * Reports achievements to the gamers network when play events cross fixed limits. AwakeEx waits
 * for the statistics binding, level binding, levels and stunt scorer services. It then subscribes
 * to the stunt scorer's air-time and flip events, which check conditions within a single stunt.
 * OnServiceChanged checks the collected unlock-item count whenever levels changes. The first time
 * the statistics binding changes, it also attaches handlers that compare running totals against
 * the public thresholds. No reported ids are remembered, so an achievement is reported again each
 * time its condition holds again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public class Achievements : InitializationBehaviour
{
    public const int flipsThreshold = 500;
    public const int pickupDestructionsThreshold = 250;
    public const int collectedGreenStarsThreshold = 250;
    public const int destructionScoreThreshold = 1000000;
    public const int redExplosiveBarrelsDestroyedThreshold = 250;
    public static readonly TimeSpan airTimeThreshold = TimeSpan.FromHours(1);

    IBinding<Statistics> statisticsBinding;
    IBinding<Level> levelBinding;
    private Levels levels;
    private StuntScorer stuntScorer;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out statisticsBinding),
            GetService(out levelBinding),
            GetService(out levels),
            GetService(out stuntScorer)
		);
        // These subscriptions come after WaitAll, so stuntScorer is already assigned, and this
        // class never removes them.
        stuntScorer.AirTimeScored += OnAirTimeScored;
        stuntScorer.FlipsSucceeded += OnFlipsSucceeded;
    }

    private void OnAirTimeScored(float time)
    {
        // The check is inclusive, so a time of exactly 7 reports and 6.9 does not.
        if ( time >= 7 ) //Allow one up and one down
        {
            Report("onegiantleap");
        }
    }

    private void OnFlipsSucceeded(int flips)
    {
        // The vehicle comes from the current level's configuration when the event fires and is
        // matched by exact string. For example, a PickupTruck with 4 flips reports nothing, while
        // a DumpTruckArticulated with 4 flips reports heavyrotation.
        var vehicle = levelBinding.Data.configuration.vehicle;
        if ( vehicle == "PickupTruck" && flips >= 5 )
        {
            Report("eighteenhundred");
        }
        else if ( vehicle == "DumpTruckArticulated" && flips >= 4 )
        {
            Report("heavyrotation");
        }
    }

    /// <summary>
    /// Stops a second set of statistics handlers from being attached when the binding changes
    /// again. It is set only after all six handlers are in place.
    /// </summary>
    private bool hasRegisteredStatisticsEvents = false;

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        #region Achievements - NOT mutually exclusive

        #region Collected Parts

        // This runs on every change to levels, so the report repeats each time while the count
        // stays at 25 or more.
        if (HasChanged(levels) && levels.collectedUnlockItems >= 25)
        {
            Report("hardwarestore");
        }
        #endregion


        #region Statistics

        if (HasChanged(statisticsBinding) && !hasRegisteredStatisticsEvents)
        {
            // The handlers below capture this statistics object as read at this moment, and each
            // one reads its field after the event fires. Because the checks use >=, reaching a
            // threshold exactly counts, for example exactly 500 flips.
            var statistics = statisticsBinding.Data;
            statistics.FlipsChanged += () =>
            {
                if (statistics.flips >= flipsThreshold)
                {
                    Report("feelingdizzy");
                }
            };

            statistics.PickupDestructionsChanged += () =>
            {
                if (statistics.pickupDestructions >= pickupDestructionsThreshold)
                {
                    Report("insurancenightmare");
                }
            };

            statistics.CollectedGreenStarsChanged += () =>
            {
                if (statistics.collectedGreenStars >= collectedGreenStarsThreshold)
                {
                    Report("reachforthestars");
                }
            };

            statistics.DestructionScoreChanged += () =>
            {
                if (statistics.destructionScore >= destructionScoreThreshold)
                {
                    Report("wantondestruction");
                }
            };

            statistics.RedExplosiveBarrelsDestroyedChanged += () =>
            {
                if (statistics.redExplosiveBarrelsDestroyed >= redExplosiveBarrelsDestroyedThreshold)
                {
                    Report("explosivesexpert");
                }
            };

            statistics.AirTimeChanged += () =>
            {
                // airTime is compared as a TimeSpan against the one-hour limit in
                // airTimeThreshold.
                if (statistics.airTime >= airTimeThreshold)
                {
                    Report("frequentflyer");
                }
            };
            hasRegisteredStatisticsEvents = true;
        }
        #endregion

        #endregion

    }

    private void Report(string id)
    {
        // Every achievement goes through this one call with the same second argument of 100.
        GamersNetwork.ReportAchievement(id, 100);
    }
}
