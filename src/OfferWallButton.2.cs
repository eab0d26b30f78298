/*
 * A button that opens the ad provider's offerwall when clicked.
 */
using TordeRel.AdProvider;

public class OfferWallButton : Button
{
    protected override void OnClicked()
    {
        AdProvider.ShowOfferwall();
    }
}
