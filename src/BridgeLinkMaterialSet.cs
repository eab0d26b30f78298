/*
 * Holds a link's two material variants: one tinted through material parameters, one through vertex
 * colors.
 */
using System;
using UnityEngine;

[Serializable]
public class BridgeLinkMaterialSet
{
    public Material MaterialColor;
    public Material VertexColor;
}
