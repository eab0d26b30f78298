/*
 * A button that asks AdProvider to fire pending offerwall events when clicked.
 */
using TordeRel.AdProvider;
using UnityEngine;
using UnityEngine.UI;

public class FirePendingOfferwallEventsButton : Button {
    protected override void OnClicked()
    {
        AdProvider.FirePendingOfferwallEvents();
    }
}
