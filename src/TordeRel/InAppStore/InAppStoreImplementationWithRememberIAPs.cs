using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Remembers in the player preferences which non-consumables the store reported as owned (key: prefix and
	/// product ID), so that they can be reported again when the store can't be asked.
	/// </summary>
	public abstract class InAppStoreImplementationWithRememberIAPs : MonoBehaviour
	{
		protected InAppStore _store;
		protected string _playerPrefPrefix = "InAppStore_";

		protected void _RememberProductPurchase(InAppStoreProduct product, bool purchased)
		{
			PlayerPrefs.SetInt(_playerPrefPrefix + product.productID, purchased ? 1 : 0);
			PlayerPrefs.Save();
		}

		/// <summary>Reports each remembered non-consumable as an owned, restored purchase.</summary>
		protected void _ReportAllRememberedNoneConsumables()
		{
			foreach (var product in _store.products)
			{
				if (!product.consumable && PlayerPrefs.GetInt(_playerPrefPrefix + product.productID, 0) == 1)
				{
					product.purchased = true;

					var info = new InAppStorePurchaseInfo();
					info.restoredPurchase = true;

					InAppStore.FireProductPurchaseSucceeded(product, info);
					InAppStore.FireProductPurchaseValidationSucceeded(product, info);
				}
			}
		}
	}
}
