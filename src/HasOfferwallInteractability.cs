/*
 * Makes a control interactable only while the Offerwall service reports availability, re-evaluated
 * each time OnServiceChanged runs.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class HasOfferwallInteractability : Interactability
{
    private Offerwall offerwall;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out offerwall));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetInteractable(offerwall.isAvailable);
    }
}
