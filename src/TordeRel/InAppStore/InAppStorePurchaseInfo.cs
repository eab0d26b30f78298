namespace TordeRel.InAppStore
{
	/// <summary>
	/// What a store tells of one purchase. restoredPurchase is true when the store reports an item that was
	/// already owned, rather than one bought just now.
	/// </summary>
	public class InAppStorePurchaseInfo
	{
		public string token;
		public string orderID;
		public string transactionID;
		public bool restoredPurchase;
	}
}
