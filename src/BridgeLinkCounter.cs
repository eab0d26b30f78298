/*
 * Maps each link type to a count; the constructor calls SetZero.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BridgeLinkCounter : Dictionary<BridgeLinkType, int>
{
    public BridgeLinkCounter()
    {
        SetZero();
    }
}
