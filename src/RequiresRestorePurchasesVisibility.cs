/*
 * Shows a restore-purchases element only in the free product, when an in-app store implementation
 * exists and does not restore transactions automatically. If there is no store implementation, or
 * the product is not the free one, the element stays hidden.
 */
using System.Collections;
using TordeRel;
using TordeRel.InAppStore;

public class RequiresRestorePurchasesVisibility : Visibility
{
    BridgeConstructorApplication bridgeConstructorApplication;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeConstructorApplication));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        var inAppStore = InAppStore.GetImplementation();
        bool show = false;
        if (bridgeConstructorApplication.isFreeVersion && inAppStore != null)
        {
            var features = inAppStore.GetSupportedFeatures();
            show = !features.automaticallyRestoresTransactions;
        }

        SetVisible(show);
    }
}
