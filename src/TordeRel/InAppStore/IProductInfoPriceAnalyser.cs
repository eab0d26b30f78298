namespace TordeRel.InAppStore
{
	/// <summary>Reads a price as a store formats it, such as "1,99 €", into its amount and currency symbol.</summary>
	public interface IProductInfoPriceAnalyser
	{
		bool Analyse(string formattedPrice, out double price, out string currencySymbol);
	}
}
