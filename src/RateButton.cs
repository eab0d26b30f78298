/*
 * Button whose click only calls the static AppStoreLink.ReviewApp; it keeps no state of its own.
 */
using TordeRel;

public class RateButton : Button {
    protected override void OnClicked () {
        AppStoreLink.ReviewApp ();
    }
}
