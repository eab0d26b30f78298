/*
 * Shows its element in the full product, or in a free product whose profile has the premium
 * upgrade. Once the profile and application services are ready, it rechecks on every service
 * change.
 */
using System.Collections;
using TordeRel;

public class IsFullVersionOrUpgradedVisibility : Visibility
{
    Profile profile;
    BridgeConstructorApplication bridgeConstructorApplication;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out profile),
            GetService(out bridgeConstructorApplication)
            );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // full product
        // or free product upgraded to premium
        SetVisible(bridgeConstructorApplication.isFullVersion || profile.isFreeVersionWithPremiumUpgrade);
    }
}
