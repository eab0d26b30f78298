using System;
using System.Collections.Generic;
using Syvovio.Pay360.Standalone;
using TordeRel.InAppStore;
using UnityEngine;

/// <summary>The in-app store's scene objects: the store and purchaser of the GameRoot, and the main menu's shop.</summary>
public static partial class Scenes
{
	/// <summary>
	/// The GameRoot's store on Android, on the payment provider that the environment variable PAYMENT_PROVIDER names
	/// (Google, Amazon or Pay360; Google when unset), with one product per row of the coin package and non-consumable
	/// sheets (its ID at each provider is the row's Id in lower case), and the purchaser. The products are listed in
	/// the Google billing stand-in's store as the developer lists them in the Play console, priced in dollars, and
	/// in the 360 payment controller at the same prices. An app on Pay360 is built with the 360 plug-in.
	/// </summary>
	private static void Store(GameObject root)
	{
		var provider = (StuntsInAppStore.AndroidPaymentProvider)Enum.Parse(typeof(StuntsInAppStore.AndroidPaymentProvider),
			Environment.GetEnvironmentVariable("PAYMENT_PROVIDER") ?? "Google");
		if (provider == StuntsInAppStore.AndroidPaymentProvider.Pay360)
		{
			Pay360Plugin.Install();
		}
		GameObject store = Make.Object("InAppStore", root.transform, typeof(StuntsInAppStore), typeof(GoogleInAppStoreImplementation),
			typeof(AmazonInAppStoreImplementation), typeof(Pay360InAppStoreImplementation), typeof(Purchaser));
		var stuntsInAppStore = store.GetComponent<StuntsInAppStore>();
		stuntsInAppStore.androidPaymentProvider = provider;
		stuntsInAppStore.googleBillingKey_FREE = GoogleIAB.developerPublicKey;
		stuntsInAppStore.googleBillingKey_FULL = GoogleIAB.developerPublicKey;
		var pay360Products = store.GetComponent<Pay360Controller>().pay360ProductInfos = new List<Pay360Product>();

		var products = new List<InAppStoreProduct>();
		Configuration.ReadLines(Boot.Data("CoinPackages"), csv =>
		{
			var package = new CoinPackageConfiguration(csv);
			products.Add(Product(package.id, true, package.coins + " Coins", package.cost.Value, pay360Products));
		});
		Configuration.ReadLines(Boot.Data("NonConsumables"), csv =>
		{
			var nonConsumable = new NonConsumableConfiguration(csv);
			products.Add(Product(nonConsumable.id, false, nonConsumable.id, nonConsumable.cost.Value, pay360Products));
		});
		stuntsInAppStore.products = products.ToArray();
		// An iOS build carries the StoreKit plug-in's objects beside the store.
		if (TordeRel.PlatformHelper.GetPlatform(Application.platform) == TordeRel.PlatformHelper.Platform.Ios)
		{
			store.AddComponent<Prime31.StoreKitEventListener>();
			store.AddComponent<StoreKitGUIManager>();
		}
	}

	private static InAppStoreProduct Product(string id, bool consumable, string title, double dollars, List<Pay360Product> pay360Products)
	{
		string storeID = id.ToLowerInvariant();
		GoogleIAB.AddProduct(storeID, title, title, (long)Math.Round(dollars * 1000000), "$" + dollars.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), "USD");
		pay360Products.Add(new Pay360Product { productId = storeID, productName = title, moneyAmount = dollars });
		var product = new InAppStoreProduct { productID = id, consumable = consumable };
		product.implementationID.entries = new[]
		{
			new ImplementationIDContainer.Entry { implementationID = GoogleInAppStoreImplementation.GOOGLE_IMPLEMENTATION_ID, id = storeID },
			new ImplementationIDContainer.Entry { implementationID = Pay360InAppStoreImplementation.PAY360_IMPLEMENTATION_ID, id = storeID }
		};
		return product;
	}

	/// <summary>
	/// The main menu's shop screen: an entry per coin package with its coins, price and buy button, the premium
	/// upgrade in the free edition, restoring purchases where the store needs it, and the purchase windows.
	/// </summary>
	private static void Shop(Transform gui)
	{
		LayerButton(gui, "OpenShop", "Screens", "Shop");
		Transform shop = Screen(gui, "Shop");
		var successWindows = new List<PurchaseSuccessWindowLayerSetter.Window>();
		int index = 0;
		Configuration.ReadLines(Boot.Data("CoinPackages"), csv =>
		{
			index++;
			GameObject entry = Make.Object("CoinPackage" + index, shop, typeof(CoinPackageConfigurationBinding));
			Make.Set(entry.GetComponent<CoinPackageConfigurationBinding>(), "index", index);
			TokenText(entry.transform, "Coins", typeof(CoinPackageCoinsText), "LC_Shop_CoinPackage", "{coins}");
			Text(entry.transform, "Cost", typeof(CoinPackageCostText));
			Make.Object("Buy", entry.transform, typeof(UnityEngine.UI.Button), typeof(PurchaseCoinPackageButton));
			successWindows.Add(new PurchaseSuccessWindowLayerSetter.Window { product = new CoinPackageConfiguration(csv).id, window = "CoinsPurchasedWindow" });
		});
		Transform offer = Shown(shop, "PremiumUpgrade", typeof(IsFreeVersionAndNotUpgradedVisibility)).transform.GetChild(0);
		TokenText(offer, "Cost", typeof(PremiumUpgradeCostText), "LC_Shop_PremiumUpgrade", "{cost}");
		Make.Object("Buy", offer, typeof(UnityEngine.UI.Button), typeof(PurchasePremiumUpgradeButton));
		Shown(shop, "Premium", typeof(IsFullVersionOrUpgradedVisibility));
		Transform restore = Shown(shop, "Restore", typeof(RequiresRestorePurchasesVisibility)).transform.GetChild(0);
		Make.Object("Button", restore, typeof(UnityEngine.UI.Button), typeof(RestorePurchasesButton));
		LayerButton(shop, "Back", "Screens", "Title", typeof(UnityEngine.UI.Image), typeof(BackButton));

		GameObject windows = Make.Object("PurchaseWindows", gui, typeof(PurchaseInProgressWindowLayerSetter), typeof(PurchaseErrorWindowLayerSetter), typeof(PurchaseSuccessWindowLayerSetter));
		successWindows.Add(new PurchaseSuccessWindowLayerSetter.Window { product = NonConsumableConfiguration.premiumUpgradeName, window = "PremiumUpgradePurchasedWindow" });
		Make.Set(windows.GetComponent<PurchaseSuccessWindowLayerSetter>(), "windows", successWindows.ToArray());
		Screen(gui, "PurchaseInProgressWindow", "Windows");
		Transform error = Screen(gui, "PurchaseErrorWindow", "Windows");
		Make.Object("Message", error, typeof(PurchaserErrorBinding));
		Text(error.Find("Message"), "Text", typeof(StringText));
		Make.Object("Ok", error, typeof(UnityEngine.UI.Button), typeof(PurchaserConfirmErrorMessageButton));
		LayerButton(Screen(gui, "CoinsPurchasedWindow", "Windows"), "Ok", "Windows", "");
		LayerButton(Screen(gui, "PremiumUpgradePurchasedWindow", "Windows"), "Ok", "Windows", "");
	}

	/// <summary>The SMS billing plug-in's demo screen, with the unlock, ten arrows and the shield listed at Pixtel.</summary>
	public static void PixtelDemo()
	{
		PXInapp.AddProduct(1, 1, "1,99 €");
		PXInapp.AddProduct(2, 10, "0,99 €");
		PXInapp.AddProduct(3, 1, "0,99 €");
		Make.Object("PixtelDemo", null, typeof(PixtelDemoMain)).SetActive(true);
	}
}
