/*
 * An edit-mode tool that writes vertex colors into the shared mesh. Vertices in even submeshes
 * count as top and those in odd submeshes count as side. Each vertex gets its default color, or
 * the highlight color if it lies inside any box collider tagged VertexPaintCollider. Ticking
 * update runs one pass and then clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class VolumeVertexPainter : MonoBehaviour
{
	public Color defaultTop = Color.black;
	public Color defaultSide = Color.grey;
	public Color colorTop = Color.red;
	public Color colorSide = Color.white;
	public bool update;

	private MeshFilter originalMeshFilter;

	void UpdateVertices()
	{
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		Color[] colors = new Color[mesh.vertexCount];
		int count = 0;

		List<GameObject> colliders = GameObject.FindGameObjectsWithTag ("VertexPaintCollider").ToList();

		List<int> topIndicies = new List<int> ();
		List<int> sideIndicies = new List<int> ();

		Debug.Log ("Submeshes: " + mesh.subMeshCount);

		for (int i = 0; i < mesh.subMeshCount; i ++) {
			if (i % 2 == 0) {
				topIndicies.AddRange (mesh.GetIndices (i).ToList ());
			} else {
				sideIndicies.AddRange (mesh.GetIndices (i).ToList ());
			}
		}

		for (int i = 0; i < mesh.vertexCount; i++)
		{
			if (sideIndicies.Contains(i)) colors[i] = defaultSide;
			// A vertex used by both kinds gets the top color, because that check runs second.
			if (topIndicies.Contains (i)) colors [i] = defaultTop;
			Vector3 vertexPos = transform.TransformPoint(mesh.vertices[i]);
			foreach(GameObject go in colliders) {
				if(go.GetComponent<BoxCollider> ().bounds.Contains (vertexPos)) {
					if (sideIndicies.Contains(i)) colors[i] = colorSide;
					if (topIndicies.Contains (i)) colors [i] = colorTop;
					// The count rises once per collider hit, so a vertex inside two colliders
					// counts twice.
					count++;
				}
			}
		}
		mesh.colors = colors;
		Debug.Log ("Colored " + count + "vertices inside collider");

	}

	void Update()
	{
		while (update)
		{
			UpdateVertices();
			update = false;
		}
	}
}
