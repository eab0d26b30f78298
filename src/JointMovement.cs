/*
 * Holds the state of one joint drag: the joint being moved, its live links, a snapshot of each
 * link's type, track flag and endpoints taken before the move, and flags for whether dragging has
 * begun and whether the current position is acceptable.
 */
using System.Collections.Generic;
using UnityEngine;

public class JointMovement
{
    public Vector2               originalPosition;
    public List<Link>            originalLinks;
    public Vector2               lastPosition;
    public BridgeJoint           selectedJoint;
    public List<BridgeLink>      links;
    public bool                  isMoving;
    public bool                  isValid;
    
    public class Link
    {
        public readonly bool isTrack;
        public readonly BridgeLinkType bridgeLinkType;
        public readonly Vector2 from;
        public readonly Vector2 to;
        
        public Link(bool isTrack, BridgeLinkType bridgeLinkType, Vector2 from, Vector2 to)
        {
            this.isTrack = isTrack;
            this.bridgeLinkType = bridgeLinkType;
            this.from = from;
            this.to = to;
        }
    }
}
