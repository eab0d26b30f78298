/*
 * Holds a list of named ColorBlock settings filled in the inspector. GetColors returns the first
 * entry whose id equals the given string, or null when no entry matches.
 */
using UnityEngine;
using System.Collections;

namespace TordeRel
{
	/// <summary>
	/// Marked serializable so that entries can be edited in the inspector array.
	/// </summary>
	[System.Serializable]
	public class ColorTintSettings
	{
		public string id;
		public UnityEngine.UI.ColorBlock colors;
	}

	public class ButtonColorsProvider : InitializationBehaviour
	{
		public ColorTintSettings[] colorTintSettings;

		protected override IEnumerable AwakeEx ()
		{
			return base.AwakeEx ();
		}

		public ColorTintSettings GetColors (string id)
		{
			for (int i = 0; i < this.colorTintSettings.Length; i++) {
				if (this.colorTintSettings [i].id == id)
					return this.colorTintSettings [i];
			}
			return null;
		}
	}
}
