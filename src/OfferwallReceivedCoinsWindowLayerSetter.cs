/*
 * Whenever the layer manager or offerwall changes, opens OfferwallReceivedCoinsWindow on the
 * Windows layer, but only if the LevelPackageSelection or Shop screen is set, the Windows layer
 * holds the empty entry and receivedCoins is nonzero.
 */
using System.Collections;
using TordeRel;

public class OfferwallReceivedCoinsWindowLayerSetter : InitializationBehaviour
{
	private LayerManager layerManager;
	private Offerwall offerwall;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(out layerManager),
			GetService(out offerwall));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if (HasChanged(layerManager, offerwall))
		{
			if (layerManager.IsSet("Screens", "LevelPackageSelection") || layerManager.IsSet("Screens", "Shop"))
			{
				if (layerManager.IsSet("Windows", string.Empty) && offerwall.receivedCoins != 0)
					layerManager.Set("Windows", "OfferwallReceivedCoinsWindow");
			}
		}
	}
}
