/*
 * Opens a product-specific window on the "Windows" layer after a successful purchase. It maps
 * product ids to window names through an inspector list, subscribing to
 * Purchaser.PurchaseSucceeded once its services are obtained and unsubscribing on destroy.
 */
using System;
using System.Linq;
using System.Collections;

using UnityEngine;

using TordeRel;
using TordeRel.InAppStore;

public class PurchaseSuccessWindowLayerSetter : InitializationBehaviour
{
	private LayerManager layerManager;
	private Purchaser purchaser;

	[SerializeField]
	private Window[] windows;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out layerManager),
			this.GetService(out purchaser)
		);

		purchaser.PurchaseSucceeded += OnPurchaseSucceeded;
	}

	/// <summary>
	/// The null check covers destruction before AwakeEx has obtained the purchaser.
	/// </summary>
	protected override void OnDestroyEx() {
		if (purchaser != null) {
			purchaser.PurchaseSucceeded -= OnPurchaseSucceeded;
		}

		base.OnDestroyEx();
	}

	private void OnPurchaseSucceeded (InAppStoreProduct product, InAppStorePurchaseInfo info)
	{
		// The first entry whose product matches wins; products without an entry open no window.
		var windowData = windows.FirstOrDefault(w => w.product == product.productID);
		if (windowData != null)
		{
			layerManager.Set("Windows", windowData.window);
		}
	}

	[Serializable]
	public class Window
	{
		public string product;
		public string window;
	}
}
