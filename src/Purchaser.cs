/*
 * Coordinates in-app purchases: while enabled it listens to the static InAppStore events,
 * refreshes configured prices and coin amounts from store product infos, and credits successful
 * purchases to the profile. Purchase is allowed only when no purchase is running and the last
 * product info pass matched every configured item. isPurchasing and error are the state read by
 * window layer setters and the error binding, and each change ends with SetChanged so observers
 * react in OnServiceChanged. Infos present at awake are handled in a deferred pass once
 * configuration is reported changed.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

using TordeRel;
using TordeRel.InAppStore;

public class Purchaser : SingletonInitializationBehaviour<Purchaser>
{
	public static event Action FreeVersionPremiumUnlocked;

	public event Action<InAppStoreProduct, InAppStorePurchaseInfo> PurchaseSucceeded;

	private const string purchaseErrorMessage = "Purchase failed!";

	private StuntsTracker stuntsTracker;
	private CheatingObserver cheatingObserver;
	private Configuration configuration;
	private Profile profile;
	private ProfileSerializer profileSerializer;
	private ProfileStorage profileStorage;

	/// <summary>
	/// Blocks Purchase and the crediting of purchases while true; it starts false and is cleared
	/// only by a product info pass that matches every configured item.
	/// </summary>
	private bool failedToRetrieveValidProductInfos;
	/// <summary>
	/// Set in AwakeEx and consumed once by OnServiceChanged.
	/// </summary>
	private bool invokeOnProductInfosObtained;

	public bool isPurchasing { get; private set; }
	public string error { get; private set; }

	protected override IEnumerable AwakeEx()
	{
		if (InAppStore.wasProductInfoObtained)
		{
			invokeOnProductInfosObtained = true;
		}

		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			this.GetService(out stuntsTracker),
			this.GetService(out cheatingObserver),
			this.GetService(out configuration),
			this.GetService(out profile),
			this.GetService(out profileSerializer),
			this.GetService(out profileStorage)
		);
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();

		// Info updates reuse the obtain handler; OnDisableEx removes each of these subscriptions.
		InAppStore.OnProductInfoObtain_Success += OnProductInfosObtained;
		InAppStore.OnProductInfoUpdate_Success += OnProductInfosObtained;
		InAppStore.OnProductInfoObtain_Failure += OnProductInfoObtainFailure;
		InAppStore.OnProductPurchase_Success += OnPurchaseSucceeded;
		InAppStore.OnProductPurchaseValidationSucceeded += OnValidationSucceeded;
		InAppStore.OnProductPurchaseValidationFailed += OnValidationFailed;
		InAppStore.OnProductPurchase_Failure += OnPurchaseFailed;

		// Processes infos that already arrived before these handlers were attached.
		if (InAppStore.wasProductInfoObtained)
		{
			OnProductInfosObtained();
		}

		// Purchases the store already holds are replayed through the same handlers as live events,
		// so they are credited and tracked the same way.
		var successfulPurchases = InAppStore.GetAllSuccessfulProductPurchases();
		foreach(var p in successfulPurchases) {
			Debug.Log("Found successful purchase for product " + p.product.productID + ": " + p.info.transactionID + " / " + p.info.token + ", restored = " + p.info.restoredPurchase);
			OnPurchaseSucceeded(p.product, p.info);
		}

		var validatedPurchases = InAppStore.GetAllValidatedProductPurchases();
		foreach(var p in validatedPurchases) {
			Debug.Log("Found validated purchase for product " + p.product.productID + ": " + p.info.transactionID + " / " + p.info.token + ", restored = " + p.info.restoredPurchase);
			OnValidationSucceeded(p.product, p.info);
		}
	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();

		InAppStore.OnProductInfoObtain_Success -= OnProductInfosObtained;
		InAppStore.OnProductInfoUpdate_Success -= OnProductInfosObtained;
		InAppStore.OnProductInfoObtain_Failure -= OnProductInfoObtainFailure;
		InAppStore.OnProductPurchase_Success -= OnPurchaseSucceeded;
		InAppStore.OnProductPurchaseValidationSucceeded -= OnValidationSucceeded;
		InAppStore.OnProductPurchaseValidationFailed -= OnValidationFailed;
		InAppStore.OnProductPurchase_Failure -= OnPurchaseFailed;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if (HasChanged(configuration))
		{
			if (invokeOnProductInfosObtained)
			{
				OnProductInfosObtained();
				// Cleared after the call so the deferred pass runs only once.
				invokeOnProductInfosObtained = false;
			}
		}
	}

	private void OnProductInfoObtainFailure (string error)
	{
		Debug.LogWarning("Failed to retrieve IAP product infos: " + error);
		failedToRetrieveValidProductInfos = true;
	}

	private void OnProductInfosObtained()
	{
		// Set first so that every early return leaves purchases blocked; only the full-match
		// branch below clears it.
		failedToRetrieveValidProductInfos = true;

		var products = InAppStore.GetProducts();
		var features = InAppStore.GetSupportedFeatures();

		if (products == null)
		{
			Debug.LogWarning("No IAPs retrieved");
			return;
		}

		Debug.Log("Retrieve info for " + products.Length + " IAP products");

		int processed = 0;

		for (var i = 0; i < products.Length; i++)
		{
			var product = products[i];
			if (product.info == null)
			{
				Debug.LogWarning("No valid info for IAP " + product.productID + " retrieved");
				continue;
			}

			// When the store can report them, a non-positive price or an empty currency code marks
			// the info invalid and ends the whole pass.
			if ((features.canRetrieveProductPrice && product.info.price <= 0) || (features.canRetrieveProductPriceCurrencyCode && string.IsNullOrEmpty(product.info.currencyCode)))
			{
				Debug.LogWarning("Invalid IAP retrieved: " + product.productID);
				return;
			}

			// A product id found in both lists counts twice toward processed.
			var package = configuration.coinPackageConfigurations.FirstOrDefault(p => p.id == product.productID);
			if (package != null)
			{
				ProcessCoinPackage(product, features, package);
				processed++;
			}

			var nonConsumable = configuration.nonConsumableConfigurations.FirstOrDefault(n => n.id == product.productID);
			if (nonConsumable != null)
			{
				ProcessNonConsumable(product, features, nonConsumable);
				processed++;
			}
		}

		// With 3 coin packages and 1 non-consumable the target is 4; if only 3 store products
		// match, the flag stays set and Purchase refuses.
		if (processed == (configuration.coinPackageConfigurations.Count + configuration.nonConsumableConfigurations.Count))
		{
			failedToRetrieveValidProductInfos = false;
		}
		else
		{
			Debug.LogWarning("Invalid IAP products retrieved");
			return;
		}
	}

	private void ProcessCoinPackage(InAppStoreProduct product, InAppStoreImplementationFeatures features, CoinPackageConfiguration package)
	{
		if (features.canRetrieveProductPrice)
		{
			package.cost.currencyCode = product.info.currencyCode;
			package.cost.formattedPrice = product.info.formattedPrice;
			package.cost.Value = product.info.price;
		}

		// A positive store-reported amount wins, otherwise the number parsed from the title; if
		// both fail, the CSV coin count stays.
		if (features.canRetrieveVirtualCurrencyAmount && product.info.amount > 0)
		{
			package.coins = product.info.amount;
		}
		else
		{
			var amount = TryToGetAmountFromProductInfo(product);
			if (amount > 0)
			{
				package.coins = amount;
			}
		}
	}

	private void ProcessNonConsumable(InAppStoreProduct product, InAppStoreImplementationFeatures features, NonConsumableConfiguration nonConsumable)
	{
		if (features.canRetrieveProductPrice)
		{
			nonConsumable.cost.currencyCode = product.info.currencyCode;
			nonConsumable.cost.formattedPrice = product.info.formattedPrice;
			nonConsumable.cost.Value = product.info.price;
		}
	}

	private int TryToGetAmountFromProductInfo(InAppStoreProduct product) {
		// Takes the first run of digits in the title, so "500 Coins" gives 500. A run too long for
		// an int fails TryParse and yields 0 without a warning.
		var productMatch = Regex.Match(product.info.title, @"(\d+)", RegexOptions.IgnoreCase);
		if (productMatch.Success) {
			int amount;
			if (int.TryParse(productMatch.Groups[1].Value, out amount)) {
				Debug.Log("Assigned " + amount + " coins to product " + product.productID);
				return amount;
			}
		} else {
			Debug.LogWarning("Could not parse number of coins from info of product " + product.productID + " (" + product.info.title + ").");
		}

		return 0;
	}

	public void Purchase(string productId)
	{
		if (isPurchasing)
		{
			Debug.LogError("Can not purchase as other purchase is still in progress");
			return;
		}

		if (failedToRetrieveValidProductInfos)
		{
			Debug.LogWarning("Disallow purchase because no valid IAP infos were received");
			return;
		}

		// Set before calling the store so handlers fired during the call see a purchase in
		// progress; reset if the store does not start one.
		isPurchasing = true;
		if (!InAppStore.Purchase(productId))
		{
			isPurchasing = false;
		}
		SetChanged();
	}

	private void OnPurchaseSucceeded(InAppStoreProduct product, InAppStorePurchaseInfo info)
	{
		// Also skips replayed purchases while infos are invalid. isPurchasing is reset by the
		// validation or failure handlers, not here.
		if (failedToRetrieveValidProductInfos)
		{
			return;
		}

		Debug.Log("Purchase of " + product.productID + " succeeded.");

		var package = configuration.coinPackageConfigurations.FirstOrDefault(p => p.id == product.productID);

		if (package != null)
		{
			var coins = package.coins;
			profile.coins += coins;
			profile.coinsPurchased += coins;
			profile.coinPackagesPurchased++;

			byte[] data;
			// The profile is written only when serialization succeeds.
			if (profile.Serialize(profileSerializer, out data))
			{
				profileStorage.Write(data);
			}
		}

		var nonConsumable = configuration.nonConsumableConfigurations.FirstOrDefault(n => n.id == product.productID);
		// Only the premium upgrade id unlocks anything among non-consumables.
		if (nonConsumable != null && nonConsumable.id == NonConsumableConfiguration.premiumUpgradeName)
		{
			Debug.Log("received PremiumUpgrade");
			profile.isFreeVersionWithPremiumUpgrade = true;
			if (FreeVersionPremiumUnlocked != null)
			{
				FreeVersionPremiumUnlocked();
			}
		}

		// Restored purchases update the profile but raise no PurchaseSucceeded, so no success
		// window opens for them.
		if (!info.restoredPurchase && PurchaseSucceeded != null)
		{
			PurchaseSucceeded(product, info);
		}

		SetChanged();
	}

	private static string GetPurchaseId(InAppStoreProduct product, string token)
	{
		if (string.IsNullOrEmpty(token)) {
			return product.productID;
		}

		return token;
	}

	private void OnValidationSucceeded(InAppStoreProduct product, InAppStorePurchaseInfo purchaseInfo)
	{
		Debug.Log("Purchase validation for " + StringHelper.Quoted(product.productID) + " succeeded.");

		if (!purchaseInfo.restoredPurchase)
		{
			// Revenue falls back to 0 when the product has no info.
			var revenue = product.info == null ? 0 : (float)product.info.netRevenue;

			var package = configuration.coinPackageConfigurations.FirstOrDefault(p => p.id == product.productID);
			if (package != null)
			{
				stuntsTracker.TrackCoinPackagePurchase(package, revenue);
			}

			var nonConsumable = configuration.nonConsumableConfigurations.FirstOrDefault (n => n.id == product.productID);
			if (nonConsumable != null)
			{
				stuntsTracker.TrackNonConsumablePurchase(nonConsumable, revenue);
			}
		}

		// Tracking is skipped for restored purchases, but the cheater flag and isPurchasing are
		// reset for every validation.
		cheatingObserver.IsCheater = false;
		isPurchasing = false;
		SetChanged();
	}

	private string _ValidateToken(string token)
	{
		if (token == null)
		{
			return null;
		}

		return token;
	}

	private void OnValidationFailed(InAppStoreProduct product, InAppStorePurchaseInfo purchaseInfo)
	{
		Debug.LogWarning("Purchase validation for " + StringHelper.Quoted(product.productID) + " failed!");

		// A failed validation sets the cheater flag and ends the purchase without undoing any
		// coins credited on purchase success.
		cheatingObserver.IsCheater = true;
		isPurchasing = false;
		SetChanged();
	}

	private void OnPurchaseFailed(InAppStoreProduct product, string error)
	{
		Debug.LogWarning("Purchase of " + (product == null ? null : product.productID) + " failed: " + error);
		// The store's error text is only logged; the fixed message makes error non-empty, which
		// opens the error window.
		this.error = purchaseErrorMessage;

		isPurchasing = false;
		SetChanged();
	}

	public void ConfirmErrorMessage()
	{
		// Clearing error lets PurchaseErrorWindowLayerSetter close its window on the next change.
		if (error != null)
		{
			error = null;
		}

		SetChanged();
	}
}
