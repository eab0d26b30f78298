using UnityEngine;

/// <summary>
/// Attach this component to the Vehicle's root object.
/// </summary>
public class VehicleBridgePhysics : MonoBehaviour
{
	[Tooltip("Total mass used on interaction with bridge parts.")]
	public float mass = 1;

	/// <summary>
	/// Mass is read only from this field; a Rigidbody on the root would add its own physics.
	/// </summary>
	void Awake()
	{
		if(GetComponent<Rigidbody>() != null)
		{
			Debug.LogError("Don't add a Rigidbody to the root of the vehicle prefab!");
		}
	}
}
