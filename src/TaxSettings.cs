/// <summary>
/// Value added tax applied to store prices, as a percentage.
/// </summary>
public class TaxSettings
{
	private readonly float vatPercent;

	private TaxSettings(float vatPercent)
	{
		this.vatPercent = vatPercent;
	}

	/// <summary>
	/// One VAT rate for sales in every currency.
	/// </summary>
	public static TaxSettings CreateTaxSettingsForEUSeller(float vatPercent)
	{
		return new TaxSettings(vatPercent);
	}

	public float GetVAT(string currencyCode)
	{
		return vatPercent;
	}
}
