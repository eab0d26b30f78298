using UnityEngine;

/// <summary>
/// Marks a platform point's Bezier handle object with the id of the handle it edits.
/// </summary>
public class BezierHelper : MonoBehaviour {
    public int ID;
}
