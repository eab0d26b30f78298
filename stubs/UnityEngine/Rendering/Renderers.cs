// Stand-in for the Unity engine: renderers and mesh filters; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds materials; reading material(s) gives this renderer its own copies of the shared
	/// ones, as Unity does.
	/// </summary>
	public class Renderer : Component
	{
		Material[] _sharedMaterials = new Material[0];
		readonly HashSet<Material> ownMaterials = new HashSet<Material>();

		/// <summary>
		/// A plain field in this stub that nothing reads, so clearing it changes no behaviour here,
		/// whereas in Unity a disabled renderer is not drawn.
		/// </summary>
		public bool enabled = true;
		public int lightmapIndex = -1;
		public Vector4 lightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);

		public Material[] sharedMaterials
		{
			get { return (Material[])_sharedMaterials.Clone(); }
			set { _sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material sharedMaterial
		{
			get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
			set
			{
				if (_sharedMaterials.Length == 0)
				{
					_sharedMaterials = new Material[1];
				}
				_sharedMaterials[0] = value;
			}
		}

		public Material material
		{
			get { return _sharedMaterials.Length > 0 ? OwnMaterial(0) : null; }
			set
			{
				sharedMaterial = value;
				ownMaterials.Add(value);
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[_sharedMaterials.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = OwnMaterial(i);
				}
				return result;
			}
			set
			{
				sharedMaterials = value;
				foreach (Material m in _sharedMaterials)
				{
					ownMaterials.Add(m);
				}
			}
		}

		/// <summary>World bounds of the rendered mesh, or a point at the object without one.</summary>
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return MeshBounds(filter != null ? filter.sharedMesh : null);
			}
		}

		internal Bounds MeshBounds(Mesh mesh)
		{
			if (mesh == null)
			{
				return new Bounds(transform.position, Vector3.zero);
			}
			Bounds local = mesh.bounds;
			return PhysicsShapes.TransformedBounds(transform, local.min, local.max);
		}

		Material OwnMaterial(int index)
		{
			Material shared = _sharedMaterials[index];
			if (shared == null || ownMaterials.Contains(shared))
			{
				return shared;
			}
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			_sharedMaterials[index] = copy;
			ownMaterials.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		readonly Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get { return MeshBounds(sharedMesh); }
		}

		public float GetBlendShapeWeight(int index)
		{
			float weight;
			return blendShapeWeights.TryGetValue(index, out weight) ? weight : 0f;
		}

		/// <summary>
		/// Any index is stored without checking it against the mesh's blend shapes, unlike Unity,
		/// which reports an error for an index the mesh does not have.
		/// </summary>
		public void SetBlendShapeWeight(int index, float value)
		{
			blendShapeWeights[index] = value;
		}
	}

	public class SpriteRenderer : Renderer
	{
	}

	/// <summary>Holds its points in world space (two at first); bounds enclose them.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public override Bounds bounds
		{
			get
			{
				Bounds result = new Bounds(positions.Length > 0 ? positions[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 p in positions)
				{
					result.Encapsulate(p);
				}
				return result;
			}
		}
	}

	/// <summary>mesh gives this filter its own copy of the shared mesh on first use, as Unity.</summary>
	public class MeshFilter : Component
	{
		Mesh _sharedMesh;
		bool ownsMesh;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set
			{
				_sharedMesh = value;
				ownsMesh = false;
			}
		}

		public Mesh mesh
		{
			get
			{
				if (!ownsMesh)
				{
					_sharedMesh = _sharedMesh != null ? _sharedMesh.Copy() : new Mesh();
					ownsMesh = true;
				}
				return _sharedMesh;
			}
			set
			{
				_sharedMesh = value;
				ownsMesh = true;
			}
		}
	}

	public class Projector : Behaviour
	{
	}
}
