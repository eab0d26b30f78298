using System;
using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// Adds each run's flips, air time, green stars, destruction score and destroyed pickups and red
/// explosive barrels (told apart by their obstacle ids) to the player's lifetime statistics, which
/// the achievements watch. The scorers go with the level, so nothing unsubscribes.
/// </summary>
public class StatisticsCounter : InitializationBehaviour
{
	public const string pickupId = "Pickup";
	public const string redExplosiveBarrelId = "RedExplosiveBarrel";

	private IBinding<Statistics> statisticsBinding;
	private StuntScorer stuntScorer;
	private DestructionScorer destructionScorer;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out statisticsBinding),
			GetService(out stuntScorer),
			GetService(out destructionScorer)
		);

		stuntScorer.FlipsSucceeded += OnFlipsSucceeded;
		stuntScorer.AirTimeScored += OnAirTimeScored;
		stuntScorer.GreenStarCollected += OnGreenStarCollected;
		destructionScorer.DestructionScored += OnDestructionScored;
		destructionScorer.ObstacleDestroyed += OnObstacleDestroyed;
	}

	private void OnFlipsSucceeded(int flips)
	{
		statisticsBinding.Data.flips += flips;
	}

	private void OnAirTimeScored(float seconds)
	{
		statisticsBinding.Data.airTime += TimeSpan.FromSeconds(seconds);
	}

	private void OnGreenStarCollected()
	{
		statisticsBinding.Data.collectedGreenStars++;
	}

	private void OnDestructionScored(int score)
	{
		statisticsBinding.Data.destructionScore += score;
	}

	private void OnObstacleDestroyed(string id, int points, Vector3 worldPosition)
	{
		if (id == pickupId)
		{
			statisticsBinding.Data.pickupDestructions++;
		}
		else if (id == redExplosiveBarrelId)
		{
			statisticsBinding.Data.redExplosiveBarrelsDestroyed++;
		}
	}
}
