using UnityEngine;

/// <summary>
/// Marks a vehicle body whose mass does not load the bridge.
/// </summary>
public class DontAddToVehicleBridgePhysicsMass : MonoBehaviour
{
}
