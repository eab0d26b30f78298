using UnityEngine;
using System.Collections;

using TordeRel;
using TordeRel.Replay;

/// <summary>
/// The button can be pressed only while a replay exists. This is polled every frame.
/// </summary>
public class ReplayPlayerHasReplayInteractability : Interactability 
{		
	IReplayRecorder replayRecorder;
		
	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (base.AwakeEx (), GetService (out replayRecorder));
	}

	void Update () 
	{
		SetInteractable(replayRecorder.hasReplay);
	}
}
