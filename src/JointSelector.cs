/*
 * Turns a screen position into a selectable bridge joint: the point is projected onto the building
 * plane, the nearest joint there is found, and it counts only if it lies inside the long-press
 * selection radius on screen. Joints that are building UI elements or grounded are rejected.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using OldFingerGestures;
using UnityEngine;

public class JointSelector : InitializationBehaviour
{
    private BridgeController bridgeController;
    private BridgeBuilder bridgeBuilder;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), 
        this.GetService<BridgeController>(out bridgeController), 
        this.GetService<BridgeBuilder>(out bridgeBuilder));
    }

    internal bool TryToSelectJoint(Vector2 screenPosition, out BridgeJoint joint)
    {
        joint = null;

        if(!GetJointInsideScreenSelectionRadius(screenPosition, out joint))
        {            
            return false;
        }

        // joint keeps the found joint even when false is returned here, so callers must go by the
        // return value.
        if(joint.IsBuildingUIElement || joint.Grounded)
        {
            return false;
        }

        return true;
    }

    private bool GetJointInsideScreenSelectionRadius(Vector2 screenPosition, out BridgeJoint joint)
    {
        joint = null;

        Vector2 jointPosition = Vector2.zero;
        Vector2 planePosition = Vector2.zero;

        if(!bridgeBuilder.GetPlanePosition(screenPosition, out planePosition))
        {            
            return false;
        }

        if(!bridgeController.GetNearestJointPosition(planePosition, ref jointPosition))
        {
            return false;
        }

        if(!bridgeBuilder.IsJointInsideLongPressScreenSelectionRadius(jointPosition, planePosition))
        {
            return false;
        }

        joint = bridgeController.GetJointAt(jointPosition);

        return true;
    }
}
