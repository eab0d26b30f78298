/*
 * Shows its element only on Android, and only when the running gamers network uses the back end
 * chosen here. On each service change it casts the network singleton to
 * BridgeConstructorGamersNetwork and compares its androidImplementation with this component's
 * setting.
 */
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public class IsAndroidGamersNetworkVisibility : Visibility
{
    [SerializeField]
    BridgeConstructorGamersNetwork.AndroidGamersNetworkImplementation androidGamersNetworkImplementation;

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // The cast throws if the singleton is a different GamersNetwork subtype.
        var gamersNetwork = (BridgeConstructorGamersNetwork) GamersNetwork.Instance;
        bool isDesiredAndroidImplementation = (gamersNetwork.androidImplementation ==
                                             androidGamersNetworkImplementation);
        var platform = PlatformHelper.GetPlatform(Application.platform);
        bool isAndroid = platform == PlatformHelper.Platform.Android;
        SetVisible(isAndroid && isDesiredAndroidImplementation);
    }
}
