/*
 * Shows the purchase-in-progress window on the "Windows" layer while the Purchaser's isPurchasing
 * is true and hides it when the purchase ends. It only opens over an empty layer and only closes
 * when its own window is the current one.
 */
using System.Collections;

using UnityEngine;

using TordeRel;

public class PurchaseInProgressWindowLayerSetter : InitializationBehaviour
{
	private LayerManager layerManager;
	private Purchaser purchaser;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out layerManager),
			this.GetService(out purchaser)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(purchaser, layerManager))
		{
			if (layerManager.IsSet("Windows", string.Empty) && purchaser.isPurchasing)
			{
				layerManager.Set("Windows", "PurchaseInProgressWindow");
			}
			else if (layerManager.IsSet("Windows", "PurchaseInProgressWindow") && !purchaser.isPurchasing)
			{
				layerManager.Set("Windows", string.Empty);
			}
		}
	}
}
