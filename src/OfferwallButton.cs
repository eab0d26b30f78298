/*
 * Opens the ad provider's offerwall when this button is clicked.
 */
using TordeRel.AdProvider;

public class OfferwallButton : Button
{
	protected override void OnClicked()
	{
		AdProvider.ShowOfferwall();
	}
}
