/*
 * Holds one recorded bridge edit, an added or removed link between two plane positions. Perform
 * replays it on the BridgeController passed to the constructor; a step whose action is None does
 * nothing.
 */
using UnityEngine;
using System;

public class BridgeConstructionStep
{
	public enum Action
	{
		None,
		AddLink,
		RemoveLink,
	}
	public Action action = Action.None;
	public Vector2 posFrom = Vector2.zero;
	public Vector2 posTo = Vector2.zero;
	public BridgeLinkType linkType;
    public BuildTrackMode isTrack;
	
    public Vector2? triggeredByTap = null;
    
    BridgeController bridgeController = null;

	public BridgeConstructionStep(BridgeController bridgeController) {
		this.bridgeController = bridgeController;
	}
	
	
	public void Perform()
	{
		switch(action)
		{
		case Action.AddLink:
			_AddLink();
			break;
		case Action.RemoveLink:
			_RemoveLink();
			break;
		}
	}
	
	private void _RemoveLink()
	{
		bridgeController.RemoveLink(posFrom, posTo, false);
	}
	
	private void _AddLink()
	{
		// Replays with particle rebuild, the length check, the drivability revert and low priority
		// all switched off.
		bridgeController.AddLink(linkType, posFrom, posTo, isTrack, 
            RebuildParticleEffects:false, 
            stopIfLinkIsTooLong:false, 
            RevertOnNonDrivable:false,
            LowPriority:false,
            overrideTriggeredByTap: null
            );
	}
}
