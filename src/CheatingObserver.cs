/*
 * Keeps one cheater flag that persists through a PlayerPreferences boolean, which is created with
 * a default of false and read in AwakeEx; IsCheaterChanged fires only when the IsCheater setter
 * changes the value.
 */
using TordeRel;
using UnityEngine;
using System.Collections;
using System;

public class CheatingObserver : InitializationBehaviour
{
	private const string isCheaterKey = "IsCheater";
	
	private bool isCheater;
	private PlayerPreferences.Bool isCheaterPreferences; 
	
	public event Action<bool> IsCheaterChanged;
	
	public bool IsCheater
	{
		get { return isCheater; }
		set
		{
			// Saving and notifying happen only on a real change, so assigning the current value
			// again does nothing.
			if(value != isCheater)
			{
				isCheater = value;
				isCheaterPreferences.value = isCheater;
				FireIsCheaterChanged();
			}
		}
	}
	
	protected override IEnumerable AwakeEx()
	{
		isCheaterPreferences = new PlayerPreferences.Bool(isCheaterKey, false);
		// The field is assigned directly rather than through IsCheater, so loading the stored
		// value raises no event.
		isCheater = isCheaterPreferences.value;
		return base.AwakeEx();
	}
	
	private void FireIsCheaterChanged()
	{
		Debug.Log("IsCheaterChanged to " + isCheater);
	
		if (IsCheaterChanged != null)
			IsCheaterChanged(isCheater);
	}
}
