/*
 * Holds named bridges as serialized bytes, hidden in the inspector and loaded by the cheat menu.
 */
using System;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class Bridges : InitializationBehaviour {
	public List<Bridge> bridges;

	[Serializable]
	public class Bridge {
		public string name = string.Empty;


		[HideInInspector]
		public byte[] bytes;
	}

}
