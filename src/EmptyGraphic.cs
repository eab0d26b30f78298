/*
 * A UI Graphic that emits no vertices, so it renders nothing while still acting as a Graphic.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmptyGraphic : UnityEngine.UI.Graphic 
{
	protected override void OnFillVBO (List<UIVertex> vbo)
	{
	}
}
