/*
 * Adds colors to the _ColorMask property of the mesh's material.
 */
using UnityEngine;

public class VehicleCollisionEffectsMaterialColor : MonoBehaviour
{
	[Tooltip("the mesh to be deformed by heavy damage (with MegaMorph component)")]
	public Transform _mesh;
	
	private Material chassisMaterial;
	
	public Color colorMask { get; private set; }

	void Awake()
	{
		// Activate chassis shader color mask
		if (_mesh != null)
		{
			// renderer.material gives this renderer its own material instance, so mask changes
			// stay on this mesh.
			chassisMaterial = _mesh.gameObject.renderer.material;
		}
	}
	
	public void AddShaderMaskColor(Color addColorMask)
	{
		
		// Without a material the call does nothing and colorMask is left unchanged.
		if (chassisMaterial == null)
			return;
		
		Color oldColorMask = chassisMaterial.GetColor("_ColorMask");
		
		oldColorMask += addColorMask;
		SetColorMask(oldColorMask);
		
		colorMask = oldColorMask;
	}
	
	public void SetColorMask(Color colorMask)
	{
		// Needs chassisMaterial, so _mesh must be set before Awake.
		chassisMaterial.SetColor("_ColorMask", colorMask);
	}
}
