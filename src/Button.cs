/*
 * Base class for clickable components. It caches the UI Button on the same object in AwakeEx and
 * routes that button's onClick to OnClicked only while enabled, removing the listener on disable
 * so re-enabling does not register it twice.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public abstract class Button  : InitializationBehaviour
{
	UnityEngine.UI.Button uiButton;

	protected override IEnumerable AwakeEx ()
	{
		this.uiButton = this.GetComponent<UnityEngine.UI.Button> ();
		return base.AwakeEx ();
	}

	protected override void OnEnableEx ()
	{
		base.OnEnableEx ();
		this.uiButton.onClick.AddListener (this.OnClicked);
	}

	protected override void OnDisableEx ()
	{
		this.uiButton.onClick.RemoveListener (this.OnClicked);
		base.OnDisableEx ();
	}

	protected abstract void OnClicked ();
}
