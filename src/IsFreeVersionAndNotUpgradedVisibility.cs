/*
 * Shows its element only in the free product when the profile has no premium upgrade. Once both
 * the profile and application services are ready, it rechecks on every service change.
 */
using System.Collections;
using TordeRel;

public class IsFreeVersionAndNotUpgradedVisibility : Visibility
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

        // show this gui element only on too cheap version!
        SetVisible(bridgeConstructorApplication.isFreeVersion && !profile.isFreeVersionWithPremiumUpgrade);
    }
}
