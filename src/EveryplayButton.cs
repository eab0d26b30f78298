/*
 * A button whose click opens the Everyplay view through Everyplay.Show.
 */
using UnityEngine;
using TordeRel;

public class EveryplayButton : Button 
{
	protected override void OnClicked ()
	{
		Everyplay.Show ();
	}
}
