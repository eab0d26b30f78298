/*
 * A button that shows a fullscreen ad at location Custom2 when clicked.
 */
using TordeRel.AdProvider;
using UnityEngine;

public class DriveToBuildModeInterstitialAdButton : Button
{
    protected override void OnClicked()
    {
        AdProvider.ShowFullscreenAd(AdLocation.Custom2);
    }
}
