/*
 * Adds up destruction points from broken bridge links and destroyed obstacles and counts worker
 * hits. It raises DestructionScored with the score of each event and calls SetChanged so observers
 * can refresh. A bridge link is scored as the score for its type × the link length × a multiplier
 * that falls off with distance from the vehicle. Values are reset when vehicles spawn, and the
 * first spawned vehicle is the one used for distances.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class DestructionScorer : InitializationBehaviour
{
	public event System.Action<string, int, Vector3> ObstacleDestroyed;
	public event System.Action<int> DestructionScored;

	public int workerHitScore = 1000;
	public int destructionScoreMultiplier = 20;

	public int woodDestructionScore = 1;
	public int steelDestructionScore = 1;
	public int cableDestructionScore = 1;

	public float lowBudgetMultiplier = 1.5f;
	public float lowBudgetThreshold = 0.5f;

	public float highBudgetMultiplier = 0.5f;
	public float highBudgetThreshold = 0.95f;

	public float destructionNearDistance = 30f;
	public float destructionNearMultiplier = 1f;

	public float destructionFarDistance = 60f;
	public float destructionFarMultiplier = 0.2f;

	private int _baseDestructionScore;
	private int _workersHit;
	private Vehicle _vehicle;

	private BridgeController bridgeController;
	private Vehicles vehicles;
	private LevelStateMachine levelStateMachine;


	public int totalWorkersHitScore
	{
		get
		{
			return _workersHit * workerHitScore;
		}
	}

	public int totalWorkersHit
	{
		get
		{
			return _workersHit;
		}
	}

	/// <summary>
	/// With the default fields, a link 45 units away gives InverseLerp 0.5 and a multiplier of 0.6.
	/// InverseLerp clamps, so anything under 30 units gives 1 and anything over 60 gives 0.2. With
	/// no vehicle the result is 0, so broken links score nothing.
	/// </summary>
	public float GetVehicleDistanceMultiplier(BridgeLink brokenLink)
	{
		if (_vehicle == null)
		{
			return 0f;
		}

		float distanceLinkToVehicle = Vector3.Distance(brokenLink.transform.position, _vehicle.transform.position);
		float normalizedDistanceToVehicle = Mathf.InverseLerp(destructionNearDistance, destructionFarDistance, distanceLinkToVehicle);
		float multiplier = Mathf.Lerp(destructionNearMultiplier, destructionFarMultiplier, normalizedDistanceToVehicle);
		
		return multiplier;
	}

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(out this.bridgeController), this.GetService(out this.vehicles), this.GetService(out this.levelStateMachine));

		bridgeController.BridgeLinkBroken += OnBridgeLinkBroken;

		vehicles.VehiclesSpawned += OnVehiclesSpawned;


		this.ResetValues();
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();

		bridgeController.BridgeLinkBroken -= OnBridgeLinkBroken;
		
		vehicles.VehiclesSpawned -= OnVehiclesSpawned;
	}

	private void ResetValues()
	{
		_workersHit = 0;
		_baseDestructionScore = 0;
		// Cleared so OnVehiclesSpawned takes the first vehicle of the new list.
		_vehicle = null;

		this.SetChanged();
	}

	private void OnVehiclesSpawned(System.Collections.Generic.List<Vehicle> vehicles)
	{
		ResetValues();

		if (_vehicle == null && vehicles.Count > 0)
		{
			_vehicle = vehicles[0];
		}
	}

	private void OnBridgeLinkBroken(BridgeLink brokenBridgeLink)
	{
		// Link types not handled by the switch keep a score of 1.
		int destructionScore = 1;

		switch (brokenBridgeLink.LinkType)
		{
			case BridgeLinkType.Wood:
				destructionScore = woodDestructionScore;
				break;
			case BridgeLinkType.Steel:
				destructionScore = steelDestructionScore;
				break;
			case BridgeLinkType.Cable:
				destructionScore = cableDestructionScore;
				break;
		}

		// Example: a steel link of length 4 with a multiplier of 0.6 gives RoundToInt(1 × 4 × 0.6)
		// = 2.
		int score = Mathf.RoundToInt(destructionScore * brokenBridgeLink.GetLength() * GetVehicleDistanceMultiplier(brokenBridgeLink));

		this._baseDestructionScore += score;

		if (this.DestructionScored != null)
		{
			this.DestructionScored(score);
		}

		this.SetChanged();
	}

	public void OnWorkerHit()
	{
		// Worker hits are counted apart from the base score and surface only through
		// totalWorkersHitScore.
		this._workersHit++;

		if (this.DestructionScored != null)
		{
			this.DestructionScored(this.workerHitScore);
		}

		this.SetChanged();
	}

	public void OnObstacleDestroyed(string id, int points, Vector3 worldPosition)
	{
		// Obstacles destroyed outside the Drive state add nothing.
		if (levelStateMachine.state != LevelState.Drive)
		{
			return;
		}

		// The base takes the raw points, while the events get points × destructionScoreMultiplier;
		// 5 points give 100 with the default of 20.
		this._baseDestructionScore += points;

		this.SetChanged();

		int score = points * destructionScoreMultiplier;

		if (this.ObstacleDestroyed != null)
		{
			this.ObstacleDestroyed(id, score, worldPosition);
		}

		if (this.DestructionScored != null)
		{
			this.DestructionScored(score);
		}
	}

	public int GetTotalDestructionScore(int totalBudget)
	{
		// The total is the base × destructionScoreMultiplier, so a base of 12 yields 240.
		return Mathf.RoundToInt(this._baseDestructionScore * destructionScoreMultiplier);
	}
}
