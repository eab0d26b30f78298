// Stand-in for the Prime31 Google Play billing plug-in and the Play store behind it: no store is reached.
// It answers unpaid: every purchase is cancelled, unless a test's own call to ApproveNextPurchase lets one through.
// Its inventory query fails only after a test's own call to FailNextQuery.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The plug-in's calls into the store. The store's answers reach the game through GoogleIABManager's events
/// on later frames. The store side holds the developer's listing and signing key (as the Play console does)
/// and, for each device (its persistent data path), the account's purchases.
/// </summary>
public static class GoogleIAB
{
	/// <summary>BILLING_RESPONSE_RESULT codes of Google Play.</summary>
	public const int UserCanceled = 1, ItemUnavailable = 4, ItemAlreadyOwned = 7;

	/// <summary>How long the player is in the store's purchase dialog.</summary>
	public const float purchaseDialogSeconds = 1f;

	static readonly RSA developerKey = RSA.Create(2048);
	static readonly Dictionary<string, GoogleSkuInfo> listing = new Dictionary<string, GoogleSkuInfo>();
	static readonly Dictionary<string, List<GooglePurchase>> accounts = new Dictionary<string, List<GooglePurchase>>();
	static bool approveNextPurchase;
	static bool failNextQuery;
	static int orders;

	static GoogleIAB()
	{
		AndroidJavaObject.AddJavaClass("com.prime31.util.Security", typeof(Security));
	}

	/// <summary>The public key that the Play console shows for the app, base64 of its X.509 form.</summary>
	public static string developerPublicKey
	{
		get { return Convert.ToBase64String(developerKey.ExportSubjectPublicKeyInfo()); }
	}

	/// <summary>Lists a product in the store, as the developer does in the Play console.</summary>
	public static void AddProduct(string sku, string title, string description, long priceAmountMicros, string price, string priceCurrencyCode)
	{
		listing[sku] = new GoogleSkuInfo { productId = sku, title = title, description = description, priceAmountMicros = priceAmountMicros, price = price, priceCurrencyCode = priceCurrencyCode };
	}

	/// <summary>Only tests call this: the player pays for the next purchase instead of cancelling it.</summary>
	public static void ApproveNextPurchase()
	{
		approveNextPurchase = true;
	}

	/// <summary>Only tests call this: the store can't be reached for the next inventory query, which fails.</summary>
	public static void FailNextQuery()
	{
		failNextQuery = true;
	}

	static List<GooglePurchase> account
	{
		get
		{
			List<GooglePurchase> purchases;
			if (!accounts.TryGetValue(Application.persistentDataPath, out purchases))
				accounts[Application.persistentDataPath] = purchases = new List<GooglePurchase>();
			return purchases;
		}
	}

	public static void init(string publicKey)
	{
		approveNextPurchase = false;
		GoogleIABManager.Answer(0f, () => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void unbindService()
	{
		GoogleIABManager.Stop();
	}

	public static void queryInventory(string[] skus)
	{
		if (failNextQuery)
		{
			failNextQuery = false;
			GoogleIABManager.Answer(0f, () => GoogleIABManager.queryInventoryFailedEvent?.Invoke("Service unavailable"));
			return;
		}
		var purchases = account.ToList();
		var skuInfos = skus.Where(listing.ContainsKey).Select(sku => listing[sku]).ToList();
		GoogleIABManager.Answer(0f, () => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		bool approved = approveNextPurchase;
		approveNextPurchase = false;

		if (!listing.ContainsKey(sku))
			GoogleIABManager.Answer(0f, () => GoogleIABManager.purchaseFailedEvent?.Invoke("Item unavailable", ItemUnavailable));
		else if (account.Any(p => p.productId == sku))
			GoogleIABManager.Answer(0f, () => GoogleIABManager.purchaseFailedEvent?.Invoke("Item already owned", ItemAlreadyOwned));
		else if (!approved)
			GoogleIABManager.Answer(purchaseDialogSeconds, () => GoogleIABManager.purchaseFailedEvent?.Invoke("User canceled", UserCanceled));
		else
		{
			var purchase = Sign(sku, developerPayload);
			account.Add(purchase);
			GoogleIABManager.Answer(purchaseDialogSeconds, () => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
		}
	}

	public static void consumeProduct(string sku)
	{
		var purchase = account.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Answer(0f, () => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned"));
			return;
		}
		account.Remove(purchase);
		GoogleIABManager.Answer(0f, () => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
	}

	/// <summary>A purchase as the store reports it: its data as JSON, signed with the developer's key (SHA1 with RSA).</summary>
	static GooglePurchase Sign(string sku, string developerPayload)
	{
		var purchase = new GooglePurchase
		{
			productId = sku,
			developerPayload = developerPayload,
			orderId = "GPA." + (++orders).ToString("0000"),
			purchaseToken = Guid.NewGuid().ToString("N"),
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased
		};
		purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "orderId", purchase.orderId }, { "productId", sku }, { "purchaseState", 0 },
			{ "developerPayload", developerPayload }, { "purchaseToken", purchase.purchaseToken }
		});
		purchase.signature = Convert.ToBase64String(developerKey.SignData(Encoding.UTF8.GetBytes(purchase.originalJson), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
		return purchase;
	}

	/// <summary>The plug-in's Java class com.prime31.util.Security, reached through AndroidJavaClass.</summary>
	public static class Security
	{
		public static bool verifyPurchase(string base64PublicKey, string signedData, string signature)
		{
			if (string.IsNullOrEmpty(base64PublicKey) || string.IsNullOrEmpty(signedData) || string.IsNullOrEmpty(signature))
				return false;
			try
			{
				using (var key = RSA.Create())
				{
					key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(base64PublicKey), out _);
					return key.VerifyData(Encoding.UTF8.GetBytes(signedData), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
				}
			}
			catch (Exception exception) when (exception is FormatException || exception is CryptographicException)
			{
				return false;
			}
		}
	}
}
