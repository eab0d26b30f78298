using System;
using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// Holds references to the game's shaders so they ship with it, and warms them up at start, one a
/// frame, by making a material of each. ProgressChanged reports the warmed-up share from 0 to 1.
/// The warm-up begins after two frames have ended, when the loading screen listens.
/// </summary>
public class ShaderReferences : InitializationBehaviour
{
	[SerializeField]
	private Shader[] shaders = new Shader[0];

	public event Action<float> ProgressChanged;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		for (int i = 0; i < shaders.Length; i++)
		{
			yield return null;
			new Material(shaders[i]);
			if (ProgressChanged != null)
			{
				ProgressChanged((float)(i + 1) / shaders.Length);
			}
		}
	}
}
