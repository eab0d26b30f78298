/*
 * Drives a UI button and the IDownUpButton components on its object from raw finger events, so the
 * button counts as held for as long as one finger stays down. A finger down whose topmost UI
 * raycast hit is this object, or a child of it, presses the button and calls OnDown on each
 * collected component, and fingerOverButton records that finger. Only that finger's lift sends the
 * click, calls OnUp on each component and resets the state. Other fingers are ignored while one is
 * tracked.
 */
using UnityEngine;
using System.Collections;
using OldFingerGestures;
using System.Collections.Generic;
using System.Linq;
using TordeRel;

public class ThrottleBrakeButtonClicker : InitializationBehaviour 
{
	UnityEngine.UI.Button button;
	UnityEngine.EventSystems.PointerEventData clickStartEvent;
	
	/// <summary>
	/// A value of -1 means no finger is being tracked.
	/// </summary>
	int fingerOverButton = -1;
	
	IDownUpButton[] downUpButtons;

	protected override IEnumerable AwakeEx ()
	{
		this.button = this.GetComponent <UnityEngine.UI.Button> ();
		// The components are collected once into a fixed array, and every press and release goes
		// to this set.
		this.downUpButtons = this.gameObject.FindComponents<IDownUpButton> ().ToArray ();
		return base.AwakeEx ();
	}

	protected override void OnEnableEx ()
	{
		OldFingerGestures.FingerGestures.OnFingerDown += OnFingerDown;
		OldFingerGestures.FingerGestures.OnFingerUp += OnFingerUp;
	}

	protected override void OnDisableEx ()
	{
		OldFingerGestures.FingerGestures.OnFingerDown -= OnFingerDown;
		OldFingerGestures.FingerGestures.OnFingerUp -= OnFingerUp;
		// A finger still down releases the buttons here, since they hear no lift while hidden.
		if (this.fingerOverButton >= 0) {
			ReleaseButtons ();
		}
		ResetValues ();
	}

	void OnFingerDown (int fingerIndex, Vector2 fingerPosition)
	{
		// A second finger is ignored while the first is still down.
		if (fingerOverButton >= 0) {
			return;
		}

		var eventSystem = UnityEngine.EventSystems.EventSystem.current;
		this.clickStartEvent = new UnityEngine.EventSystems.PointerEventData (eventSystem);
		this.clickStartEvent.position = fingerPosition;

		List<UnityEngine.EventSystems.RaycastResult> raycastResults = new List<UnityEngine.EventSystems.RaycastResult>();

		UnityEngine.EventSystems.EventSystem.current.RaycastAll(this.clickStartEvent, raycastResults);

		if (raycastResults.Count > 0) {
		
			var hitObject = raycastResults[0].gameObject;
		
			// Only the first raycast result counts. GetComponentInParent returns the nearest
			// clicker at or above the hit, so a hit inside a nested clicker is left to that one.
			if (hitObject == this.gameObject || hitObject.GetComponentInParent<ThrottleBrakeButtonClicker>() == this)
			{
				this.button.OnPointerDown (this.clickStartEvent);
			
				for (var i = 0; i < this.downUpButtons.Length; ++i)
				{
					this.downUpButtons[i].OnDown ();
				}
			
				fingerOverButton = fingerIndex;			
			}
		}
	}
		
	void OnFingerUp (int fingerIndex, Vector2 fingerPosition, float timeHeldDown)
	{
		if (this.fingerOverButton == fingerIndex) {
			// The click reuses the event stored at finger down, so it carries the position where
			// the press began.
			this.button.OnPointerClick (this.clickStartEvent);
			ReleaseButtons ();
			// Resetting after the release lets the next finger down be accepted.
			ResetValues ();
		}
	}

	void ReleaseButtons ()
	{
		for (var i = 0; i < this.downUpButtons.Length; ++i)
		{
			this.downUpButtons[i].OnUp ();
		}
	}

	void ResetValues ()
	{
		this.fingerOverButton = -1;
		this.clickStartEvent = null;
	}
}
