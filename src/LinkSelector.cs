/*
 * Finds the removable bridge element under a screen point, using the bridge builder, and reports
 * it only if it is a BridgeLeft or BridgeRight link.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class LinkSelector : InitializationBehaviour
{
    private BridgeBuilder bridgeBuilder;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeBuilder));
    }

    internal bool TryToSelectLink(Vector2 screenPosition, out BridgeLink link)
    {
        link = null;
        if (!GetLinkAtScreenPosition(screenPosition, out link))
        {
            return false;
        }

        // Other link types are rejected even though a link was found, and link stays set to that
        // link.
        if (link.LinkType != BridgeLinkType.BridgeRight && link.LinkType != BridgeLinkType.BridgeLeft)
        {
            return false;
        }
        return true;
    }

    private bool GetLinkAtScreenPosition(Vector2 screenPosition, out BridgeLink link)
    {
        link = null;
        BridgeConstructionElement element = bridgeBuilder.GetRemovableElement(screenPosition, true);
        // A null element or one that is not a BridgeLink gives a null link and false.
        link = element as BridgeLink;
        return link != null;
    }
}
