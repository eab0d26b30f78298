/*
 * Turns a single tap in Build mode, when the tutorial allows it, into a rebuild of the tapped
 * BridgeLeft or BridgeRight link. The link is removed and added again at the same joints, with the
 * tap position passed as the forced arch center. Both steps are grouped as one undo step, and then
 * the bridge-changed event and TrackToggled fire. The tap handler is hooked up only while the
 * component is enabled.
 */
using System;
using System.Collections;
using TordeRel;
using UnityEngine;

public class BridgeLinkToggler : InitializationBehaviour
{
    public event Action TrackToggled;

    private BridgeController bridgeController;
    private LevelStateMachine ingame;
    private StuntsInput stuntsInput;
    private LinkSelector linkSelector;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeController),
            GetService(out ingame),
            GetService(out linkSelector),
            GetService(out stuntsInput)
        );
    }

    protected override void OnEnableEx()
    {
        stuntsInput.SingleTapped += OnTap;
    }

    protected override void OnDisableEx()
    {
        stuntsInput.SingleTapped -= OnTap;
    }

    private void OnTap(Vector2 position)
    {
        // Taps in any other state, or while the tutorial blocks toggling, are ignored.
        if (ingame.state != LevelState.Build || !stuntsInput.tutorialAllowsTrackToggle)
        {
            return;
        }

        Toggle(position);
    }

    private void Toggle(Vector2 position)
    {
        BridgeLink link;
        if (!linkSelector.TryToSelectLink(position, out link))
        {
            return;
        }

        if (link.LinkType != BridgeLinkType.BridgeRight && link.LinkType != BridgeLinkType.BridgeLeft)
        {
            return;
        }
        BridgeLinkType linkType = link.LinkType;
        // Joint positions and type are read before RemoveLink so the replacement link can be
        // placed where the old one was.
        Vector2 jointAPosition = link.GetJointPosition(0);
        Vector2 jointBPosition = link.GetJointPosition(1);
        // A non-track link is rebuilt as bridge only, so toggling cannot turn it into a track.
        BuildTrackMode trackMode = BuildTrackMode.TrackOrBridge;
        if (!link.IsTrack)
        {
            trackMode = BuildTrackMode.BridgeOnly;
        }
        Vector2? forcedArchCenter = position;
        // Grouping makes the remove and add a single undo step; without it, one undo would leave
        // the link missing.
        bridgeController.StartUndoGroup();
        bridgeController.RemoveLink(link);
        bridgeController.AddLinkWithChangeNotification(linkType, jointAPosition, jointBPosition, trackMode, false, true, true, false, forcedArchCenter);
        bridgeController.EndUndoGroup();

        bridgeController.FireBridgeChangedEvent();

        if (TrackToggled != null)
        {
            TrackToggled();
        }
    }
}
