using UnityEngine;

public class BridgeLinkVertexData
{
    //vertex colors
    public Color[] color = null;
    //all vertex positions, stored as [index]
    public float[] localPos = null;
}
