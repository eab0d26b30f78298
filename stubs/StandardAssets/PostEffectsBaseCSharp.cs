// Stand-in for the Standard Assets image effects: the base of a camera post effect, which checks that the
// effect and its shader are supported and makes the effect's material.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PostEffectsBaseCSharp : MonoBehaviour
{
	/// <summary>The stand-in engine supports every image effect.</summary>
	protected bool isSupported = true;

	public virtual bool CheckResources()
	{
		return isSupported;
	}

	/// <summary>Effects that need the depth texture are supported too; nothing is rendered.</summary>
	protected bool CheckSupport(bool needDepth)
	{
		isSupported = true;
		return isSupported;
	}

	/// <summary>The given material while it uses the shader; otherwise a new material of the shader, or null without one.</summary>
	protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
	{
		if (shader == null)
		{
			Debug.Log("Missing shader in " + ToString());
			enabled = false;
			return null;
		}
		if (material != null && material.shader == shader && shader.isSupported)
		{
			return material;
		}
		if (!shader.isSupported)
		{
			ReportAutoDisable();
			return null;
		}
		return new Material(shader);
	}

	protected void ReportAutoDisable()
	{
		Debug.LogWarning("The image effect " + ToString() + " is not supported here and was disabled.");
		enabled = false;
	}
}
