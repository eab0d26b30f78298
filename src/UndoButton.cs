/*
 * A button whose click asks the bridge controller, resolved as a service in AwakeEx, to undo its
 * last construction step.
 */
using UnityEngine;
using System.Collections;

using TordeRel;

public class UndoButton : Button
{
	BridgeController bridgeController;

	protected override IEnumerable AwakeEx ()
	{
		return WaitAll (base.AwakeEx (), GetService (out bridgeController));
	}

	protected override void OnClicked ()
	{
		bridgeController.UndoLastConstructionStep ();
	}
}
