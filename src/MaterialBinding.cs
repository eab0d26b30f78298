/*
 * A binding whose data is the bridge link type set in the inspector.
 */
using UnityEngine;
using System.Linq.Expressions;
using TordeRel;

public class MaterialBinding : Binding<BridgeLinkType>
{
	[SerializeField]
	BridgeLinkType material;

	override protected BridgeLinkType GetData ()
	{
		return this.material;
	}
}
