/*
 * Enables the blur image effect whenever either of two flags is true: one is derived from layer
 * states and the other is set from outside for replays. Both paths go through UpdateBlur, which
 * also signals a change for readers of isBlurred.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class ActivateCameraBlur : InitializationBehaviour
{
	private LayerManager _layerManager;

	public LayerState[] stateExceptions;

	public bool isBlurred { get { return blur.enabled; } }

	private BlurCSharp blur;

	private bool isBlurredFromLayer = false;
	private bool isBlurredInReplay = false;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(base.AwakeEx(),
			GetService (out _layerManager),
			GetService (out blur));
	}

	protected override void OnServiceChanged() 
	{
		base.OnServiceChanged();
		// The first listed layer/state pair that is currently set turns layer blur off; if none is
		// set, layer blur is turned on.
		if(HasChanged(_layerManager) && stateExceptions != null) {
			for(int i=0;i<stateExceptions.Length;i++)
			{
				string layer = stateExceptions[i].layer;
				string state = stateExceptions[i].state;
				if (_layerManager.IsSet(layer, state)) 
				{
					isBlurredFromLayer = false;
					UpdateBlur ();
					return;
				}
			}
			isBlurredFromLayer = true;
			UpdateBlur();
		}
	}

	private void UpdateBlur()
	{
		blur.enabled = isBlurredFromLayer || isBlurredInReplay;
		SetChanged();
	}

	public void SetBlurredInReplay(bool isBlurredInReplay)
	{
		this.isBlurredInReplay = isBlurredInReplay;
		UpdateBlur ();
	}
}
