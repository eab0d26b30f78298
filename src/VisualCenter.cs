using UnityEngine;

/// <summary>
/// Marks the point of a vehicle that the cameras follow.
/// </summary>
public class VisualCenter : MonoBehaviour
{
}
