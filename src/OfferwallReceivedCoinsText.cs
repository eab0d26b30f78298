/// <summary>
/// Supplies the offerwall's unconfirmed received-coins count as the token value for localized text.
/// </summary>
public class OfferwallReceivedCoinsText : TokenReplacingLocalizedText<Offerwall>
{
	protected override void GetValueString(Offerwall offerwall, out string serviceString)
	{
		serviceString = offerwall.receivedCoins.ToString();
	}
}
