/*
 * Builds one non-consumable store item from the current CSV row, reading its id and converting its
 * cent cost into a RealMoney price.
 */
using CsvHelper;

using TordeRel;

public class NonConsumableConfiguration
{
	public const string premiumUpgradeName = "PremiumUpgrade";

	public readonly string id;
	public RealMoney cost;

	public NonConsumableConfiguration (CsvReader csvReader)
	{
		CsvHelpers.SafeTryGetField(csvReader, "Id", out id);

		int costInCents;
		CsvHelpers.SafeTryGetField(csvReader, "Cost", out costInCents);
		// A Cost of 499 gives 4.99 units and "D 4.99"; Purchaser may replace these with
		// store-reported price data.
		var costInUnits = costInCents / 100.0f;
		string currencyCode = "D";
		string formattedPrice = currencyCode + " " + costInUnits;
		cost = new RealMoney(costInUnits, formattedPrice, currencyCode);
	}
}
