/*
 * Shows collision and explosion damage on a vehicle part. Awake finds an Explosion on this object
 * or a parent and caches the sibling color component. Both damage methods spawn particles at the
 * first contact. Heavy damage also maxes the morph channel, adds a channel color to the chassis
 * mask and detaches the connected parts. Exploded maxes every blend shape, adds white to the mask
 * and detaches the same parts.
 */
using UnityEngine;
using TordeRel;

[RequireComponent(typeof(VehicleCollisionEffectsMaterialColor))]
[RequireComponent(typeof(DetectCollision))]
public class VehicleCollisionEffects : MonoBehaviour
{
	[Tooltip("the mesh to be deformed by heavy damage (with MegaMorph component)")]
	public Transform _mesh;
	[Tooltip("morph channel on target mesh")]
	public int damageChannel;

	public bool useMorphTargets;
	
	public Transform lightDamageEffectPrefab;
	public Transform heavyDamageEffectPrefab;
	
	public Rigidbody[] connectedBreakableParts;
	
	private SkinnedMeshRenderer skinnedMeshRenderer;

	private Explosion explosion;
	
	private VehicleCollisionEffectsMaterialColor vehicleCollisionEffectsMaterialColor;

	void OnEnable()
	{
		// With no Explosion in the parent chain, no handlers are attached; Awake runs before
		// OnEnable, so the lookup is already done.
		if (explosion == null)
			return;
		explosion.Exploded += OnExploded;
		explosion.ExplosionInitiated += OnExplosionInitiated;
	}

	void OnDisable()
	{
		if (explosion == null)
			return;
		explosion.Exploded -= OnExploded;
		explosion.ExplosionInitiated -= OnExplosionInitiated;
	}

	void Awake()
	{
		explosion = GetComponentInParent<Explosion>();

		vehicleCollisionEffectsMaterialColor = GetComponent<VehicleCollisionEffectsMaterialColor>();
		
		// Ghost effect
		Color addColorMask = Color.black;
		addColorMask.a = 0f;

		AddShaderMaskColor(addColorMask);

		// apply morph target on only target channel
		if (_mesh != null && useMorphTargets)
		{
			// skinnedMeshRenderer is set only here, so later blend-shape steps need both _mesh and
			// useMorphTargets at Awake.
			skinnedMeshRenderer = _mesh.GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.SetBlendShapeWeight(damageChannel, 0.1f);
		}
	}

	public void DealLightDamage(Collision collision)
	{
		// The collision must carry at least one contact.
		SpawnCollisionEffect(collision.contacts[0], lightDamageEffectPrefab);
	}

	public void DealHeavyDamage(Collision collision)
	{
		SpawnCollisionEffect(collision.contacts[0], heavyDamageEffectPrefab);

		// apply morph target on only target channel?
		if (_mesh != null)
		{
			if (skinnedMeshRenderer != null && useMorphTargets)
			{
				skinnedMeshRenderer.SetBlendShapeWeight(damageChannel, 100);
			}

			Color addColorMask = Color.black;
			// Channel 0 adds red, 1 adds green, 2 adds blue and any other channel adds black. With
			// alpha zeroed, a first hit on channel 1 turns a (0,0,0,0) mask into (0,1,0,0).
			if (damageChannel == 0)
			{
				addColorMask = Color.red;
			}
			if (damageChannel == 1)
			{
				addColorMask = Color.green;
			}
			if (damageChannel == 2)
			{
				addColorMask = Color.blue;
			}
			addColorMask.a = 0;
		
			AddShaderMaskColor(addColorMask);	
		}

		// Removing the hinge and fixed joints lets each listed part move freely under physics.
		foreach (Rigidbody rb in connectedBreakableParts)
		{
			// Break hinge joints
			Destroy(rb.GetComponent<HingeJoint>());
			
			// Break fixed joints
			Destroy(rb.GetComponent<FixedJoint>());
		}
		
	}
	
	void AddShaderMaskColor(Color addColorMask)
	{
		vehicleCollisionEffectsMaterialColor.AddShaderMaskColor(addColorMask);
	}
	
	void SpawnCollisionEffect(ContactPoint contact, Transform effectPrefab)
	{
		// Spawn Particle System
		if (effectPrefab != null)
		{
			// Turns the effect so that its up axis lies along the contact normal.
			Quaternion spawnRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 spawnPosition = contact.point;
			Instantiate(effectPrefab, spawnPosition, spawnRotation);
		}
	}

	void OnExploded()
	{
		// apply morph targets on all channels
		if (_mesh != null)
		{
			if (skinnedMeshRenderer != null && useMorphTargets)
			{
				int count = skinnedMeshRenderer.sharedMesh.blendShapeCount;
				// Covers every blend shape on the shared mesh, not only damageChannel.
				for (int i = 0; i < count; ++i)
				{
					skinnedMeshRenderer.SetBlendShapeWeight(i, 100);	
				}
			}
			AddShaderMaskColor(Color.white);
		}
		
		foreach (Rigidbody rb in connectedBreakableParts)
		{
			// Break hinge joints
			Destroy(rb.GetComponent<HingeJoint>());
			
			// Break fixed joints
			Destroy(rb.GetComponent<FixedJoint>());
		}
	}

	void OnExplosionInitiated()
	{
	
	}
}
