/*
 * Reacts to the JointMover on the same object: when a joint is picked it spawns the selection
 * effect at that joint's world position, and after each move it marks each link of the move as
 * invalid or valid from the mover's current validity.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class JointMovementVisualizer : InitializationBehaviour
{
    [SerializeField, Tooltip("The effect object instantiated at the joint to indicate that the joint has been selected for movement.")]
    private GameObject selectionEffect;
    
    private JointMover jointMover;
    
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());
        
        jointMover = GetComponent<JointMover>();
        jointMover.JointSelected += OnJointSelected;
        jointMover.JointMoved    += OnJointMoved;
    }
    
    private void OnJointSelected(JointMovement jointMovement)
    {
        if(selectionEffect == null)
        {
            return;
        }
        
        GameObjectHelper.Instantiate(selectionEffect, null, BridgeController.CoordWorld(jointMovement.selectedJoint.GetOriginalPos()));
    }

    private void OnJointMoved(JointMovement jointMovement)
    {
        bool isInvalid = !jointMover.isValidMovement;
        
        var links = jointMovement.links;

        for(int i = 0; i < links.Count; i++)
        {
            var link = links[i];
            // Aborted and finalized moves also raise JointMoved while the mover still reports a
            // valid move, so those links are cleared of the invalid mark here.
            link.isInvalid = isInvalid;
        }
    }
}
