/*
 * Shows its element only when the running platform maps to iOS, rechecking on every service
 * change.
 */
using TordeRel;
using UnityEngine;

public class IsIosGamersNetworkVisibility : Visibility
{
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(PlatformHelper.GetPlatform(Application.platform) == PlatformHelper.Platform.Ios);
    }
}
