/*
 * Checks a candidate link against the existing track links. HasStrutting returns false when the
 * link crosses a track link without sharing an endpoint, shares an endpoint with one while its
 * other end lies above either end of that track link, or rises from a grounded joint with a valid
 * track build type. In every other case it returns true. Joints are looked up through the supplied
 * function, so the check can run on save data without live joints at the candidate's ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel
{
    internal static class Struts
    {
        public static bool HasStrutting(BridgeLinkSaveData link, List<BridgeLink> links,
            Func<Vector2, BridgeJoint> getJointAt)
        {
            // Only track links take part, turned into save data so they can be compared with the
            // candidate.
            var trackLinkSaveData = links.Where(l => l.IsTrack).Select(l => l.GetSaveData()).ToArray();

            bool isStrutted = trackLinkSaveData.Any(t => Crosses(t, link) || IsAttachedUpward(t, link))
                              || IsUpwardFromGroundTrackJoint(link, getJointAt);
            return !isStrutted;
        }

        private static bool IsUpwardFromGroundTrackJoint(BridgeLinkSaveData link, Func<Vector2, BridgeJoint> getJointAt)
        {
            BridgeJoint jFrom = getJointAt(link.posFrom);
            BridgeJoint jTo = getJointAt(link.posTo);
            if (jFrom != null && jFrom.Grounded && jFrom.TrackBuildType != TrackBuildType.Invalid)
            {
                // When the from joint qualifies, the to joint is never checked.
                return link.posTo.y > jFrom.GetCurrentPos().y;
            }
            if (jTo != null && jTo.Grounded && jTo.TrackBuildType != TrackBuildType.Invalid)
            {
                return link.posFrom.y > jTo.GetCurrentPos().y;
            }
            return false;
        }

        private static bool IsAttachedUpward(BridgeLinkSaveData existing, BridgeLinkSaveData link)
        {
            Vector2 existingA = existing.posFrom;
            Vector2 existingB = existing.posTo;

            Vector2 linkA = link.posFrom;
            Vector2 linkB = link.posTo;

            // An end counts as upward if it lies higher than either end of the existing link.
            bool upwardsA = linkA.y > existingA.y || linkA.y > existingB.y;
            bool upwardsB = linkB.y > existingA.y || linkB.y > existingB.y;

            // Example: with existing (0,0)-(4,0) and link (4,0)-(4,3), linkA matches existingB and
            // linkB's 3 is above 0, so the link is attached upward.
            return BridgeController.AreJointPositionsTheSame(linkA, existingA) && upwardsB
                   || BridgeController.AreJointPositionsTheSame(linkB, existingA) && upwardsA
                   || BridgeController.AreJointPositionsTheSame(linkA, existingB) && upwardsB
                   || BridgeController.AreJointPositionsTheSame(linkB, existingB) && upwardsA;
        }

        private static bool Crosses(BridgeLinkSaveData existing, BridgeLinkSaveData link)
        {
            bool intersection = TordeRel.Math.Vector2Helper.FasterLineSegmentIntersection(link.posFrom, link.posTo, existing.posFrom, existing.posTo);
            // Segments that meet at a shared joint also intersect, so shared endpoints are
            // excluded; otherwise every connected link would count as crossing.
            return intersection && !IsAttached(existing, link);
        }

        private static bool IsAttached(BridgeLinkSaveData a, BridgeLinkSaveData b)
        {
            Vector2 aA = a.posFrom;
            Vector2 aB = a.posTo;

            Vector2 bA = b.posFrom;
            Vector2 bB = b.posTo;

            return BridgeController.AreJointPositionsTheSame(aA, bA)
                   || BridgeController.AreJointPositionsTheSame(aA, bB)
                   || BridgeController.AreJointPositionsTheSame(aB, bA)
                   || BridgeController.AreJointPositionsTheSame(aB, bB);
        }
    }
}
