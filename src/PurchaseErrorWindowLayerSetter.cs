/*
 * Opens the purchase error window on the "Windows" layer when the Purchaser reports an error and
 * no window is shown, and closes it once the error is cleared. It only ever replaces an empty
 * layer or its own window, so other windows are left alone.
 */
using System.Collections;

using UnityEngine;

using TordeRel;

public class PurchaseErrorWindowLayerSetter : InitializationBehaviour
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
			if (layerManager.IsSet("Windows", string.Empty) && !string.IsNullOrEmpty(purchaser.error))
			{
				layerManager.Set("Windows", "PurchaseErrorWindow");
			}
			else if (layerManager.IsSet("Windows", "PurchaseErrorWindow") && string.IsNullOrEmpty(purchaser.error))
			{
				layerManager.Set("Windows", string.Empty);
			}
		}
	}
}
