/*
 * Keeps deactivated originals of registered objects and, on the listed level state transitions,
 * destroys the previous copies and spawns fresh active copies at the originals' positions. Copies
 * are parented under this object, and their DynamicObject component is stripped before activation
 * so they don't register themselves.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

/// <summary>
/// Resets dynamic objects on build and drive mode, so that they are reset each time this mode is
/// entered.
/// </summary>
public class DynamicObjectResetter : InitializationBehaviour
{
    private LevelStateMachine levelStateMachine;
    
    private readonly List<GameObject> dynamicObjects = new List<GameObject>();
    private readonly List<GameObject> dynamicObjectInstances = new List<GameObject>();
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelStateMachine));
        
        // Resets on each listed entry into Build or Drive, including restarting Drive, and on
        // Build to Simulate.
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartBuild, LevelState.Build, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Simulate, LevelState.Build, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Build, ResetObjects));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Drive, LevelState.Drive, ResetObjects));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.StartDrive, LevelState.Drive, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Drive, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Build, LevelState.Simulate, ResetObjects));

        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.Replay, LevelState.Drive, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Drive, ResetObjects));
        levelStateMachine.Add(new LevelStateMachineTransitionAction(LevelState.LevelFinish, LevelState.Build, ResetObjects));
    }
    
    protected override void OnDestroyEx()
    {
        if (levelStateMachine != null)
        {
            levelStateMachine.Remove(ResetObjects);
        }

        base.OnDestroyEx();
    }

    protected override void OnEnableEx()
    {
        // Both branches reset; in any other state the copies are left as they are.
        if (levelStateMachine.state == LevelState.Build)
        {
            ResetObjects();
        }
        else if (levelStateMachine.state == LevelState.Drive)
        {
            ResetObjects();
        }
    }

    private void ResetObjects()
    {
        // twice so that the vehicle is unweiged (before weighing all dynamic objects, it will not be spawned)
        RemoveInstances();
        CreateInstances();
        RemoveInstances();
        CreateInstances();
    }

    private void RemoveInstances()
    {
        // Copies already destroyed elsewhere compare equal to null and are skipped.
        foreach (GameObject dynamicObjectInstance in dynamicObjectInstances)
        {
            if (dynamicObjectInstance != null)
            {
                // DestroyImmediate removes old copies before the new ones are created in the same
                // call, not at the end of the frame.
                DestroyImmediate(dynamicObjectInstance);
            }
        }
        
        dynamicObjectInstances.Clear();
    }

    private void CreateInstances()
    {
        for (int i = 0; i < dynamicObjects.Count; i++)
        {
            GameObject dynamicObject = dynamicObjects[i];
            // Created inactive so the DynamicObject component can be removed before activation;
            // otherwise its OnEnableEx would register the copy as another original.
            GameObject dynamicObjectInstance = GameObjectHelper.Instantiate(dynamicObject, transform,
                dynamicObject.transform.position, dynamicObject.transform.rotation, active: InstiantiateActive.AlwaysDeactivate);
            DestroyImmediate(dynamicObjectInstance.GetComponent<DynamicObject>());
            dynamicObjectInstance.SetActive(true);
        
            dynamicObjectInstances.Add(dynamicObjectInstance);
        }
    }

    public void RegisterDynamicObject(GameObject dynamicObject)
    {
        // Originals stay inactive as templates; registering the same object twice adds it twice
        // and yields two copies.
        dynamicObject.SetActive(false);
        dynamicObjects.Add(dynamicObject);
    } 
}
