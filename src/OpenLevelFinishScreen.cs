using System.Collections;
using UnityEngine;
using TordeRel;

/// <summary>
/// Open level finish screen.
/// </summary>
public class OpenLevelFinishScreen : InitializationBehaviour 
{
	private LevelStateMachine levelStateMachine;
	private LayerManager layerManager;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<LevelStateMachine>(out levelStateMachine),
			GetService<LayerManager>(out layerManager)
		);
	}

	/// <summary>
	/// Raises the service changed event.
	/// </summary>
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged (levelStateMachine)) 
		{
			// Entering LevelFinish sets the Screens layer to the state named after this
			// GameObject, so that name must match a state of the layer.
			if (levelStateMachine.state == LevelState.LevelFinish) 
			{
				layerManager.Set ("Screens", gameObject.name);
			}
		}
	}
}
