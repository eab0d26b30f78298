// Stand-in for the Prime31 Google Play billing plug-in: a purchase as the store reports it.

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string productId;
	public string orderId;
	public string purchaseToken;
	public string developerPayload;
	public string originalJson;
	public string signature;
	public GooglePurchaseState purchaseState;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", purchaseState: " + purchaseState;
	}
}

/// <summary>A product as the store lists it.</summary>
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
	public string priceCurrencyCode;
	public long priceAmountMicros;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price;
	}
}
