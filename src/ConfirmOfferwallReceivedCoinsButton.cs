/*
 * A button that, when clicked, confirms coins received through the offerwall, using the Offerwall
 * service fetched during AwakeEx.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmOfferwallReceivedCoinsButton : Button
{
    private Offerwall offerwall;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out offerwall));
    }

    protected override void OnClicked()
    {
        offerwall.ConfirmReceivedCoins();
    }
}
