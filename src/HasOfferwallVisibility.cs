/*
 * Shows an element only while the Offerwall service reports availability, re-evaluated each time
 * OnServiceChanged runs.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class HasOfferwallVisibility : Visibility
{
    private Offerwall offerwall;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out offerwall));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(offerwall.isAvailable);
    }
}
