using System.Collections;
using UnityEngine.UI;
using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Copies the ColorBlock registered under id in ButtonColorsProvider onto the Selectable on
	/// this GameObject.
	/// </summary>
	public class GetButtonColors : InitializationBehaviour
	{
		[SerializeField]
		private string id = "default";

		private ButtonColorsProvider colorProvider;

		private ColorBlock colors;

		private Selectable button;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override IEnumerable AwakeEx()
		{
			yield return 
				WaitAll (
					base.AwakeEx(), 
					GetService<ButtonColorsProvider>(out colorProvider)
				);

			// A Selectable is required on the same GameObject. Colors are applied once, after the
			// provider is available.
			button = GetComponent<Selectable> ();

			// Without an entry for the id the button keeps its own colors.
			var settings = colorProvider.GetColors (id);
			if (settings == null)
				yield break;
			colors = settings.colors;
			SetColors ();
		}

		private void SetColors()
		{
			button.colors = colors;
		}
	}
}
