/*
 * Makes its target interactable only while the replay player reports that it has a replay. It
 * checks hasReplay every frame rather than reacting to a change.
 */
using UnityEngine;
using System.Collections;

using TordeRel;
using TordeRel.Replay;

public class ReplayPlayerHasReplayInteractability : Interactability 
{		
	IReplayPlayer replayPlayer;
		
	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (base.AwakeEx (), GetService (out replayPlayer));
	}

	void Update () 
	{
		SetInteractable(replayPlayer.hasReplay);
	}
}
