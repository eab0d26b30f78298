// Stand-in for the Standard Assets image-effect base class (C# port): the effect is supported when
// its shader is there, and a material is made from that shader; nothing is drawn.
using UnityEngine;

public class PostEffectsBaseCSharp : MonoBehaviour
{
	protected bool isSupported = true;

	public virtual bool CheckResources()
	{
		return isSupported;
	}

	protected bool CheckSupport(bool needDepth)
	{
		isSupported = true;
		return isSupported;
	}

	protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
	{
		if (shader == null)
		{
			enabled = false;
			return null;
		}
		if (material != null && material.shader == shader)
		{
			return material;
		}
		return new Material(shader);
	}

	protected void ReportAutoDisable()
	{
		Debug.LogWarning(GetType().Name + " is not supported here and was turned off.");
	}
}
