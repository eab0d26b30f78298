namespace TordeRel.InAppStore
{
	/// <summary>
	/// What a store tells of a product: its texts, its price as the store shows it and as a number, and
	/// the share of the price that reaches the seller.
	/// </summary>
	public class InAppStoreProductInfo
	{
		public string title;
		public string description;
		public string formattedPrice;
		public string currencyCode;
		public string currencySymbol;
		public double price;
		public double netRevenue;
		/// <summary>The virtual currency that the product gives, where the store tells it.</summary>
		public int amount;

		/// <summary>Sets price and currencySymbol from formattedPrice; both stay as they are when it can't be read.</summary>
		public void SetPriceAndCurrencySymbolFromFormattedPrice(IProductInfoPriceAnalyser analyser)
		{
			double analysedPrice;
			string analysedSymbol;
			if (analyser.Analyse(formattedPrice, out analysedPrice, out analysedSymbol))
			{
				price = analysedPrice;
				currencySymbol = analysedSymbol;
			}
		}
	}
}
