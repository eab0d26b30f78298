/*
 * Shows the level-start fullscreen ad on this instance's first enable only; hasShown blocks
 * repeats.
 */
using TordeRel;
using TordeRel.AdProvider;

public class LevelStartInterstitialAd : InitializationBehaviour
{
    private bool hasShown;

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        if(!hasShown)
        {
            AdProvider.ShowFullscreenAd(AdLocation.LevelStart);
            hasShown = true;
        }
    }
}
