/*
 * A button whose click calls ClearBridge on the bridge controller that is obtained during
 * initialization.
 */
using System.Collections;
using TordeRel;

public class ClearConstructionButton : Button
{
	private BridgeController _bridgeController;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(	base.AwakeEx(),
			GetService(out _bridgeController)
		);
	}

	protected override void OnClicked()
	{
		_bridgeController.ClearBridge();
	}
}
