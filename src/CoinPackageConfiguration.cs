/*
 * Builds one coin package entry from the current CSV row, reading its id, a cost given in cents,
 * and the number of coins it grants.
 */
using CsvHelper;

using TordeRel;

public class CoinPackageConfiguration
{
	public readonly string id;

	public RealMoney cost;
	public int coins;

	public CoinPackageConfiguration(CsvReader csvReader)
	{
		CsvHelpers.SafeTryGetField(csvReader, "Id", out id);

		int costInCents;
		CsvHelpers.SafeTryGetField(csvReader, "Cost", out costInCents);
		// Cents become units by dividing by 100, so a Cost of 199 gives 1.99 and a formatted price
		// of "D 1.99"; Purchaser may later overwrite the cost with values reported by the store.
		var costInUnits = costInCents / 100.0f;
		string currencyCode = "D";
		string formattedPrice = currencyCode + " " + costInUnits;
		cost = new RealMoney(costInUnits, formattedPrice, currencyCode);

		CsvHelpers.SafeTryGetField(csvReader, "Coins", out coins);
	}
}
