/*
 * Registers its game object with a DynamicObjectResetter each time it is enabled, creating a
 * resetter on a new parent object when no service is found.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// Moves dynamic objects to <see cref="DynamicObjectResetter"/> to automatically reset dynamic
/// objects at the right point in time.
/// </summary>
public class DynamicObject : InitializationBehaviour
{
    /// <summary>
    /// Computed once and shared by all instances.
    /// </summary>
    private static readonly string dynamicObjectsParentName = GameObjectHelper.GetInstanceName("DynamicObjectInstances");

    private DynamicObjectResetter dynamicObjectResetter;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            TryGetService(out dynamicObjectResetter));

        if (dynamicObjectResetter == null)
        {
            GameObject dynamicObjectsParent = new GameObject(dynamicObjectsParentName);
            dynamicObjectResetter = dynamicObjectsParent.AddComponent<DynamicObjectResetter>();
            dynamicObjectsParent.AddComponent<HierarchyServicesProvider>();
        }
    }
    
    protected override void OnEnableEx()
    {
        base.OnEnableEx();

        // Registration deactivates this object; the resetter shows copies of it instead.
        dynamicObjectResetter.RegisterDynamicObject(gameObject);
    }
}
