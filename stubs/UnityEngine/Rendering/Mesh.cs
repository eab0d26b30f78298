// Stand-in for the Unity engine: meshes hold their data; bounds are computed from it.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	/// <summary>Array properties hand out copies, as in Unity.</summary>
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		Bounds _bounds;

		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set
			{
				_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
				RecalculateBounds();
			}
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; }
		}

		/// <summary>All sub-meshes' triangles; setting makes a single sub-mesh.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] indices in subMeshes)
				{
					all.AddRange(indices);
				}
				return all.ToArray();
			}
			set
			{
				// No index is checked against the vertex count here, while Unity refuses triangles
				// that point past the vertices.
				subMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
				RecalculateBounds();
			}
		}

		public int vertexCount
		{
			get { return _vertices.Length; }
		}

		public int subMeshCount
		{
			get { return subMeshes.Count; }
		}

		public int blendShapeCount
		{
			// Always 0, while Unity counts the mesh's blend shapes.
			get { return 0; }
		}

		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		public int[] GetIndices(int submesh)
		{
			return (int[])subMeshes[submesh].Clone();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				_bounds = new Bounds();
				return;
			}
			Vector3 min = _vertices[0];
			Vector3 max = _vertices[0];
			foreach (Vector3 v in _vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			_bounds = new Bounds();
			_bounds.SetMinMax(min, max);
		}

		/// <summary>Normals are not kept: nothing here reads them.</summary>
		public void RecalculateNormals()
		{
		}

		/// <summary>
		/// Empty, while Unity's Optimize reorders the mesh data for rendering.
		/// </summary>
		public void Optimize()
		{
		}

		/// <summary>
		/// Appends the instances' data; one sub-mesh per instance unless merged. With matrices,
		/// points are transformed.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			List<Vector3> vertexList = new List<Vector3>();
			List<Vector2> uvList = new List<Vector2>();
			List<Color> colorList = new List<Color>();
			List<int[]> subMeshList = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance instance in combine)
			{
				Mesh mesh = instance.mesh;
				if (mesh == null)
				{
					continue;
				}
				int offset = vertexList.Count;
				foreach (Vector3 v in mesh._vertices)
				{
					vertexList.Add(useMatrices ? instance.transform.MultiplyPoint3x4(v) : v);
				}
				uvList.AddRange(mesh._uv);
				colorList.AddRange(mesh._colors);
				int[] source = mesh.subMeshes[0];
				int[] shifted = new int[source.Length];
				for (int i = 0; i < source.Length; i++)
				{
					shifted[i] = source[i] + offset;
				}
				if (mergeSubMeshes)
				{
					merged.AddRange(shifted);
				}
				else
				{
					subMeshList.Add(shifted);
				}
			}
			_vertices = vertexList.ToArray();
			_uv = uvList.Count == vertexList.Count ? uvList.ToArray() : new Vector2[0];
			_colors = colorList.Count == vertexList.Count ? colorList.ToArray() : new Color[0];
			subMeshes = mergeSubMeshes || subMeshList.Count == 0 ? new List<int[]> { merged.ToArray() } : subMeshList;
			RecalculateBounds();
		}

		/// <summary>A copy of the data, used when a MeshFilter instantiates its mesh.</summary>
		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name + " Instance";
			copy._vertices = (Vector3[])_vertices.Clone();
			copy._uv = (Vector2[])_uv.Clone();
			copy._colors = (Color[])_colors.Clone();
			copy.subMeshes = subMeshes.ConvertAll(indices => (int[])indices.Clone());
			copy._bounds = _bounds;
			return copy;
		}
	}
}
