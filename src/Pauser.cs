/*
 * Pauser holds a single pause flag and notifies observers through SetChanged on every assignment.
 * LayerStatesPauser sets that flag whenever the layer manager changes: the game is paused unless
 * at least one configured layer/state pair is currently set.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

public class LayerStatesPauser : InitializationBehaviour
{
	[SerializeField]
	private LayerState[] unPausedLayerStates;

	private LayerManager layerManager;
	private Pauser pauser;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(), GetService(out layerManager), GetService(out pauser));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(layerManager))
		{
			// An empty unPausedLayerStates array means the game is always paused.
			bool pause = !unPausedLayerStates.Any(l => layerManager.IsSet(l.layer, l.state));
			// It assigns only on an actual change, because every assignment to isPaused calls
			// SetChanged.
			if (pause != pauser.isPaused)
			{
				pauser.isPaused = pause;
			}
		}
	}
}

public class Pauser : InitializationBehaviour
{
	public bool isPaused
	{
		get { return _isPaused; }
		set
		{
			_isPaused = value;
			SetChanged();
		}
	}
	private bool _isPaused;
}
