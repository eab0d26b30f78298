/*
 * Builds a procedural platform mesh in the Unity editor from a chain of child PlatformPoint
 * objects under the transform of the PlatformBuilder `c`, and keeps `c`'s settings, point cache
 * and renderer in step with it. Start copies `c.transform`, renames builders that share this one's
 * name, and rebuilds a mesh that has gone missing. GetIndividualPoints returns the points sorted
 * by pointID, and every other method works from that order. BuildMesh samples Bézier segments into
 * extra path points and sweeps four strips and two end caps along the path, plus 13 optional
 * foliage pieces. These become separate submeshes of one mesh that the MeshFilter and the
 * MeshCollider share, and UpdateRenderer fills one material slot per submesh. UpdatePoints
 * switches between live point objects and the serialized list in `c.points`.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System;

[System.Serializable]
[ExecuteInEditMode]
public class LegacyPlatformBuilder
{
	/// <summary>
	/// The component whose fields drive every build (depth, height, foliage settings, materials,
	/// hidePoints, points); this class reads and writes them directly.
	/// </summary>
	public PlatformBuilder c;
	/// <summary>
	/// Cached from `c.transform` in Start and null until then. GetIndividualPoints, AddPoint,
	/// BuildMesh and the name generators all dereference it, so Start must run before they do.
	/// </summary>
	public Transform transform;

    // Properties
    public static GameObject[] PointObjs
    {
        // Scans the whole loaded scene, not only this builder's children, so it returns the points
        // of every platform, in FindObjectsOfType order rather than by pointID.
        get
        {
            UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(PlatformPoint));
            GameObject[] pointObjs = new GameObject[objs.Length];

            for (int i = 0; i < objs.Length; ++i)
            {
                pointObjs[i] = ((PlatformPoint)objs[i]).gameObject;
            }

            return pointObjs;
        }
    }

    // Methods
    public virtual void Start()		//Overridable without Monobehaviors
    {
    	// Assigned first because CheckForDuplication compares names through `transform`, and the
    	// rebuild in CheckMesh walks its children.
    	transform = c.transform;
        CheckForDuplication();
        CheckMesh();
    }
    /// <summary>
    /// BuildSubMesh reads this only to choose the UV projection: front and back use x/y, top and
    /// bottom use x/z.
    /// </summary>
    public enum MeshType
    {
        top = 0,
        bottom = 1,
        back = 2,
        front = 3,
    }
    public void DestroyMesh()
    {
    	// Removes only the mesh asset held by this object's MeshFilter. The MeshFilter component
    	// and any MeshCollider are left as they are. DestroyImmediate is used because this code
    	// runs in edit mode.
    	MeshFilter mf = this.transform.gameObject.GetComponent<MeshFilter>();

        if (mf != null)
        {
            UnityEngine.Object.DestroyImmediate(mf.sharedMesh);
        }
    }

    /**
    	Warning: This functionality is unoptimized
    */
    public void DrawGizmos()
    {
    	// The points come sorted by pointID, so each pair i and i+1 is one path segment. Four
    	// points draw three segments; a single point gives a count of zero and draws nothing.
    	List<GameObject> pointObjs = GetIndividualPoints();

        if (pointObjs != null && pointObjs.Count > 0)
        {
        	int pointObjCount = pointObjs.Count - 1;
            for (int i = 0; i < pointObjCount; ++i)
            {
                PlatformPoint curPoint = pointObjs[i].GetComponent<PlatformPoint>();
                PlatformPoint nextPoint = pointObjs[i + 1].GetComponent<PlatformPoint>();
                
                // A Bézier point makes sure its own start handle and the next point's end handle
                // exist, draws both tangent lines in white, then draws the sampled curve between
                // the two points.
                if (curPoint.IsBezier)
                {
                    PlatformPoint.BezierHandle handle = curPoint.GetHandle();
                    PlatformPoint.BezierHandle nextHandle = nextPoint.GetHandle();

                    curPoint.AddStartHandle(Vector3.zero);
                    nextPoint.AddEndHandle(Vector3.zero);

                    Vector3 curHandlePos = handle.startTangent.position;
                    Vector3 nextHandlePos = nextHandle.endTangent.position;

                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(pointObjs[i].transform.position, curHandlePos);
                    Gizmos.DrawLine(pointObjs[i + 1].transform.position, nextHandlePos);

                    // Draw Bézier Curve
                    PlatformPoint.DrawBezier(curPoint.GetBezierPoints(nextPoint.transform.position, nextHandlePos));
                    continue;
                }
                else
                {
                    // On a straight segment the line is red and both tangent handles are removed,
                    // so a point switched away from Bézier loses its stale handles on the next
                    // gizmo pass.
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(pointObjs[i].transform.position, pointObjs[i + 1].transform.position);
                    curPoint.RemoveStartHandle();
                    nextPoint.RemoveEndHandle();
                }
            }

        }
    }

    /// <summary>
    /// Plain ascending comparison with the shape of a Comparison&lt;int&gt;: negative when the
    /// first ID is smaller, zero when the IDs are equal.
    /// </summary>
    public int SortPointIDs(int p_i_point1ID, int p_i_point2ID)
    {
        return p_i_point1ID.CompareTo(p_i_point2ID);
    }

    public List<GameObject> GetIndividualPoints()
    {
        // GetComponentsInChildren also matches a PlatformPoint on this object itself and on nested
        // descendants, and by default it skips inactive objects.
        Component[] points = this.transform.GetComponentsInChildren(typeof(PlatformPoint));
        GameObject[] pointObjs = new GameObject[points.Length];

        for (int i = 0; i < points.Length; ++i)
        {
            pointObjs[i] = ((PlatformPoint)points[i]).gameObject;
        }

        // List.Sort is not stable, so two points with the same pointID may come back in either
        // order.
        List<GameObject> pointObjsList = new List<GameObject>(pointObjs);
        // Sort the points by their IDs
        pointObjsList.Sort(delegate(GameObject a, GameObject b) { return a.GetComponent<PlatformPoint>().pointID.CompareTo(b.GetComponent<PlatformPoint>().pointID); });

        // Each call builds a new list, so callers may reorder it freely. With no points the list
        // is empty, never null.
        return pointObjsList;
    }

    public GameObject AddPoint()
    {
        // Builds on the sorted order: a new point is always appended after the highest existing
        // ID.
        List<GameObject> points = GetIndividualPoints();

        GameObject newPoint = null;

        // Create root point
        if (points.Count == 0)
        {
            // The root point gets ID 0 and sits at the platform origin. Only this branch renames
            // the parent, to the first free Platform_n in the scene.
            newPoint = PlatformPoint.CreatePoint(0, this.transform);
            newPoint.transform.position = this.transform.position;
            newPoint.name = GenerateNewChildName(0);
            GenerateNewParentName(0);
        }
        else
        {
            GameObject lastPoint = points[points.Count - 1];
            // The new ID comes from the last sorted ID, not from the count, so gaps are kept: with
            // IDs 0 and 2 the new point gets 3.
            int newPointID = lastPoint.GetComponent<PlatformPoint>().pointID + 1;

            newPoint = PlatformPoint.CreatePoint(newPointID, this.transform);
            newPoint.name = GenerateNewChildName(newPointID);
            // Placed in world space 5 units along +X from the last point. For example, a last
            // point at (10,0,0) puts the new one at (15,0,0).
            newPoint.transform.position = lastPoint.transform.position + (Vector3.right * 5.0f);
        }
        return newPoint;
    }

    public void UpdatePoints()
    {
        // Switching points from graphical to their NO visible representation
        if (this.c.hidePoints)
        {
            // Cache the points in the system
            // Remember to destroy the points as well
            List<GameObject> points = GetIndividualPoints();
            List<GameObject> pointsToDestroy = new List<GameObject>();

            // A fresh list replaces any earlier cache, so it only ever describes the children that
            // exist now.
            this.c.points = new List<PlatformBuilder.Point>();
            foreach (GameObject point in points)
            {
                PlatformPoint pointScript = point.GetComponent<PlatformPoint>();
                PlatformPoint.BezierHandle pointHandle = pointScript.GetHandle();

                // The local position is stored, so restored points land in the same place relative
                // to the platform even if the platform moves while they are hidden.
                this.c.points.Add(new PlatformBuilder.Point(pointScript.pointID, point.name, point.transform.localPosition, pointScript.IsBezier, pointHandle));

                // Mark the point object for destruction
                pointsToDestroy.Add(point);
            }

            // Destroy all the point objects in the system
            foreach (GameObject pointToDestroy in pointsToDestroy)
            {
                // DestroyImmediate is needed in edit mode; each point's data was captured in the
                // loop above before this runs.
                UnityEngine.Object.DestroyImmediate(pointToDestroy);
            }

        }
        // Switching points from NOT visible to visible representation
        else if(!this.c.hidePoints)
        {
            // Records whether the previous restored point was Bézier, meaning a curve runs into
            // the current point. For the sequence Bézier, Bézier, straight: the first point loads
            // only its start handle, the second loads its end and start handles, and the third
            // loads its end handle and clears the flag.
            bool previousBezier = false;
            foreach (PlatformBuilder.Point p in this.c.points)
            {
                GameObject newPoint = PlatformPoint.CreatePoint(p.ID, this.transform);
                newPoint.name = p.Name;
                newPoint.transform.localPosition = p.Position;
                PlatformPoint pointScript = newPoint.GetComponent<PlatformPoint>();

                pointScript.IsBezier = p.IsBezier;
                pointScript.Handle = p.Handle;

                pointScript.LoadHandles(false);

                if (pointScript.IsBezier)
                {
                    if(previousBezier) // We need to access the previous point in the scene, and move its handle into place
                    {
                        pointScript.LoadEndHandle();
                        pointScript.LoadStartHandle();
                    }
                    else // Set a flag to make up for the previous sibling
                    {
                        pointScript.LoadStartHandle();
                        previousBezier = true;
                    }
                }
                else
                {
                    if (previousBezier) // Means this point is the last in a Bezier curve
                    {
                        pointScript.LoadEndHandle();
                        
                        previousBezier = false;
                    }
                }
            }

            // The cache is dropped once the children exist again, so the hidden-point data and the
            // live points never both hold the points.
            this.c.points = null;
        }
    }

    public void ClearMesh()
    {
        // Reads the components from `c` rather than `transform`. It destroys the mesh assets but
        // keeps the MeshFilter and MeshCollider components in place.
        MeshFilter mf = c.GetComponent<MeshFilter>();
        MeshCollider mc = c.GetComponent<MeshCollider>();

        if (mf != null && mf.sharedMesh != null)
        {
            UnityEngine.Object.DestroyImmediate(mf.sharedMesh);
        }

        if (mc != null)
        {
            UnityEngine.Object.DestroyImmediate(mc.sharedMesh);
        }
    }

	public virtual void BuildMesh()
    {
        Vector3 originalPosition = Vector3.zero;
        // Captured before the position is zeroed below, so path points are converted from world to
        // local space using the platform's real placement.
        Matrix4x4 localSpaceTransform = this.transform.worldToLocalMatrix;

        List<GameObject> pointObjs = GetIndividualPoints();
        if (pointObjs.Count > 0)
        {

            pointObjs.Sort(delegate(GameObject a, GameObject b) { return a.GetComponent<PlatformPoint>().pointID.CompareTo(b.GetComponent<PlatformPoint>().pointID); });
            List<Vector3> points = new List<Vector3>();

            PlatformPoint currentPlatformPoint;
            PlatformPoint nextPlatformPoint;

            foreach (GameObject point in pointObjs)
            {
                // `points` holds world positions: each control point, followed by the samples
                // GetBezierPoints returns when that point starts a curve. With A (Bézier), B and C
                // this gives A, the A→B samples, B, C.
                points.Add(point.transform.position);

                currentPlatformPoint = point.GetComponent<PlatformPoint>();
                currentPlatformPoint.CheckForFirstOrLast();

                if (currentPlatformPoint.IsBezier == true)
                {

                    if (currentPlatformPoint.IsLast == true)
                    {
                        // The last point has no next point to curve toward, so its start handle is
                        // dropped.
                        currentPlatformPoint.RemoveStartHandle();
                    }
                    else
                    {
                        // Found by the point's index in the sorted list. This point's handles are
                        // loaded first so that GetHandle supplies the end tangent used for the
                        // curve.
                        nextPlatformPoint = pointObjs[pointObjs.IndexOf(point) + 1].GetComponent<PlatformPoint>();
                        
                        if (currentPlatformPoint.IsFirst == true)
                        {
                            currentPlatformPoint.RemoveEndHandle();
                        }

                        nextPlatformPoint.LoadHandles(true);

                        points.AddRange(currentPlatformPoint.GetBezierPoints(nextPlatformPoint.transform.position, nextPlatformPoint.GetHandle().endTangent.position));
                    }
                }
            }

            // Add all of the orientation parameters
            Vector3 upVector = Vector3.zero;
            // Cross-section corners as offsets from each path point. For example, with depth 2 and
            // height 3: top-front (0,0,0), back (0,0,-2), down (0,-3,0), and back-down (0,-3,-2).
            // Each strip below joins two of these corners along the whole path.
            Vector3 forwardVector = Vector3.back * c.depth;
            Vector3 downVector = Vector3.down * c.height;
            Vector3 backwardRightVector = downVector + forwardVector;

            Mesh[] foliageMeshes = null;

            /* GENERATE BASIC MESH */
            // Constant mesh for the base ground
            Mesh startEndCap = CreateEndCaps(localSpaceTransform, points[0], new Vector3[] { forwardVector, upVector, backwardRightVector, downVector }, true);

            // Generate main body mesh parts
            Mesh upMesh = BuildSubMesh(localSpaceTransform, points, forwardVector, upVector, MeshType.top);
            Mesh frontMesh = BuildSubMesh(localSpaceTransform, points, backwardRightVector, forwardVector, MeshType.front);
            Mesh backMesh = BuildSubMesh(localSpaceTransform, points, upVector, downVector, MeshType.back);
            Mesh downMesh = BuildSubMesh(localSpaceTransform, points, downVector, backwardRightVector, MeshType.bottom);
            
            // Constant mesh for the ground end
            Mesh endEndCap = CreateEndCaps(localSpaceTransform, points[points.Count - 1], new Vector3[] { forwardVector, upVector, backwardRightVector, downVector }, false);


            originalPosition = this.transform.position;
            // Zeroed so that each CombineInstance matrix taken below carries no translation; the
            // original position is restored after the array is filled.
            this.transform.position = Vector3.zero;
            
            // Create the meshes array
            CombineInstance[] meshes;
            
            if (c.includeFoliage)
            {	// 6 + 13
                // 6 base pieces plus the 13 that GenerateFoliageOverhang returns (4 sides, a cap,
                // 3 strips, a cap, 4 sides), filling indices 6 to 18.
                meshes = new CombineInstance[19];
            }
            else
            {	// 6 + 0
                meshes = new CombineInstance[6];
            }

            // The array order fixes the submesh index: 0 start cap, 1 top, 2 front, 3 back, 4
            // bottom, 5 end cap, 6 and up foliage. UpdateRenderer assigns its material slots by
            // these indices.
            meshes[0].mesh = startEndCap;
            meshes[0].transform = this.transform.worldToLocalMatrix;

            meshes[1].mesh = upMesh;
            meshes[1].transform = this.transform.worldToLocalMatrix;        

            meshes[2].mesh = frontMesh;
            meshes[2].transform = this.transform.worldToLocalMatrix;    

            meshes[3].mesh = backMesh;
            meshes[3].transform = this.transform.worldToLocalMatrix;    

            meshes[4].mesh = downMesh;
            meshes[4].transform = this.transform.worldToLocalMatrix;    

            meshes[5].mesh = endEndCap;
            meshes[5].transform = this.transform.worldToLocalMatrix;

            if (c.includeFoliage)
            {
                foliageMeshes = GenerateFoliageOverhang(transform, localSpaceTransform, points, forwardVector, c.foliageDepth, c.foliageHeight, c.height, c.depth);
                for (int i = 0; i < foliageMeshes.Length; i++)
                {
                    // Foliage pieces keep the order in which GenerateFoliageOverhang built them.
                    meshes[i + 6].mesh = foliageMeshes[i];
                    meshes[i + 6].transform = this.transform.worldToLocalMatrix;
                }
            }
            
            this.transform.position = originalPosition;


            MeshFilter meshFilter = this.transform.gameObject.GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                // The previous mesh asset is destroyed before a new one is assigned, so repeated
                // rebuilds do not leave orphaned meshes behind.
                UnityEngine.Object.DestroyImmediate(meshFilter.sharedMesh);
            }
            else
            {
                meshFilter = this.transform.gameObject.AddComponent<MeshFilter>();
            }

            meshFilter.sharedMesh = new Mesh();

            meshFilter.sharedMesh.name = this.transform.name;

            // Combine meshes into the shared mesh
            meshFilter.sharedMesh.CombineMeshes( meshes, false, true );
            meshFilter.sharedMesh.RecalculateNormals();
            meshFilter.sharedMesh.RecalculateBounds();
            meshFilter.sharedMesh.Optimize();

            MeshCollider meshColl = this.transform.gameObject.GetComponent<MeshCollider>();
            if (meshColl != null)
            {
                UnityEngine.Object.DestroyImmediate(meshColl.sharedMesh);
            }
            else
            {
                meshColl = this.transform.gameObject.AddComponent<MeshCollider>();
            }

            // The collider gets the same Mesh object as the filter, so the recalculations below
            // act on that one shared mesh again.
            meshColl.sharedMesh = meshFilter.sharedMesh;
            meshColl.sharedMesh.RecalculateNormals();
            meshColl.sharedMesh.RecalculateBounds();
            meshColl.sharedMesh.Optimize();

            // The temporary pieces can go now, because CombineMeshes has copied their data into
            // the combined mesh.
            UnityEngine.Object.DestroyImmediate(startEndCap);
            UnityEngine.Object.DestroyImmediate(upMesh);
            UnityEngine.Object.DestroyImmediate(frontMesh);
            UnityEngine.Object.DestroyImmediate(backMesh);
            UnityEngine.Object.DestroyImmediate(downMesh);
            UnityEngine.Object.DestroyImmediate(endEndCap);


            if (c.includeFoliage)
            {
                foreach (Mesh m in foliageMeshes)
                {
                    UnityEngine.Object.DestroyImmediate(m);
                }
            }
        }
        else                // If no points exist, simply destroy all the meshes
        {
            // `c` and `transform` refer to the same object after Start, so this clears the mesh
            // that an earlier build created.
            ClearMesh();
        }
    }

    static Mesh BuildSubMesh(Matrix4x4 localSpaceTransform, List<Vector3> points, Vector3 startPoint, Vector3 endPoint, MeshType meshType)
    {
        // Sweeps a strip along the path. Each path point gives two vertices, at point+startPoint
        // and point+endPoint, both in local space. `points` must not be empty, since the first
        // entry is read up front.
        Mesh tempMesh = new Mesh();

        Vector3[] newVertices = new Vector3[points.Count * 2];

        Vector3 currentPoint = points[0];

        Vector3 point1;
        Vector3 point2;

        for (int i = 0; i < points.Count; i++)
        {
            currentPoint = points[i];

            point1 = localSpaceTransform.MultiplyPoint(currentPoint + startPoint);
            point2 = localSpaceTransform.MultiplyPoint(currentPoint + endPoint);

            newVertices[i * 2] = point1;
            newVertices[i * 2 + 1] = point2;
        }

        // Each consecutive pair of path points gives one quad made of two triangles, (2i, 2i+1,
        // 2i+2) and (2i+2, 2i+1, 2i+3). Three points give 6 vertices, 12 indices and 4 triangles;
        // a single point gives no faces.
        int[] newTriangles = new int[(points.Count - 1) * 2 * 3];

        for (int i = 0; i < newTriangles.Length / 6; ++i)
        {
            newTriangles[i * 6] = i * 2;
            newTriangles[i * 6 + 1] = i * 2 + 1;
            newTriangles[i * 6 + 2] = i * 2 + 2;
            newTriangles[i * 6 + 3] = i * 2 + 2;
            newTriangles[i * 6 + 4] = i * 2 + 1;
            newTriangles[i * 6 + 5] = i * 2 + 3;
        }

        tempMesh.vertices = newVertices;
        tempMesh.triangles = newTriangles;

        // Create UVs
        tempMesh.RecalculateNormals();
        tempMesh.RecalculateBounds();

        Vector3[] verts = tempMesh.vertices;
        int numberOfVerts = verts.Length;
        Vector2[] newUVs = new Vector2[numberOfVerts];

        // Planar UVs taken straight from local coordinates, so textures tile once per local unit.
        // Vertical faces project onto x/y and horizontal faces onto x/z.
        if (meshType == MeshType.front || meshType == MeshType.back)
        {
	        for (int i = 0; i < numberOfVerts; ++i)
	            newUVs[i] = new Vector2(verts[i].x, verts[i].y);
        }
        else
        {
        	for (int i = 0; i < numberOfVerts; ++i)
	            newUVs[i] = new Vector2(verts[i].x, verts[i].z);	
        }

        tempMesh.uv = newUVs;
        return tempMesh;
    }

    static Mesh CreateEndCaps(Matrix4x4 localSpaceTransform, Vector3 currentPoint, Vector3[] points, bool isStart)
    {
        // Places one vertex per offset around `currentPoint`, in local space, and triangulates
        // them as quads in the same pairing that BuildSubMesh uses.
        Mesh tempMesh = new Mesh();

        // With four corner offsets this allocates 4 vertices and 6 indices, and the triangle loop
        // below runs once.
        Vector3[] newVertices = new Vector3[points.Length];

        for (int i = 0; i < points.Length; i++)
        {
            newVertices[i * 1] = localSpaceTransform.MultiplyPoint(currentPoint + points[i]);
        }

        int[] newTriangles = new int[(points.Length - 2) * 3];

        if (isStart == true)
        {
            // Runs over the same quads as the other branch, counting down, with each triangle's
            // winding reversed. For four corners the start cap gets (3,1,2) and (2,1,0), while the
            // end cap gets (0,1,2) and (2,1,3).
            for (int i = newTriangles.Length / 6; i > 0; --i)
            {
                newTriangles[(i - 1) * 6] = (i - 1) * 2 + 3; //Reversed from below
                newTriangles[(i - 1) * 6 + 1] = (i - 1) * 2 + 1;
                newTriangles[(i - 1) * 6 + 2] = (i - 1) * 2 + 2;
                newTriangles[(i - 1) * 6 + 3] = (i - 1) * 2 + 2;
                newTriangles[(i - 1) * 6 + 4] = (i - 1) * 2 + 1;
                newTriangles[(i - 1) * 6 + 5] = (i - 1) * 2;
            }
        }
        else
        {
            for (int i = 0; i < newTriangles.Length / 6; ++i)
            {
                newTriangles[i * 6] = i * 2;
                newTriangles[i * 6 + 1] = i * 2 + 1;
                newTriangles[i * 6 + 2] = i * 2 + 2;
                newTriangles[i * 6 + 3] = i * 2 + 2;
                newTriangles[i * 6 + 4] = i * 2 + 1;
                newTriangles[i * 6 + 5] = i * 2 + 3;
            }
        }

        tempMesh.vertices = newVertices;
        tempMesh.triangles = newTriangles;

        // Create UVs
        tempMesh.RecalculateNormals();
        tempMesh.RecalculateBounds();

        Vector3[] verts = tempMesh.vertices;
        int numOfVerts = verts.Length;
        Vector2[] newUVs = new Vector2[numOfVerts];

        // Caps are projected onto local y and z, the plane in which the base cap offsets lie.
        for (int i = 0; i < numOfVerts; ++i)
            newUVs[i] = new Vector2(verts[i].y, verts[i].z);

        tempMesh.uv = newUVs;
        return tempMesh;

    }

    private static Mesh[] GenerateFoliageOverhang(Transform parent, Matrix4x4 localSpaceTransform, List<Vector3> points, Vector3 rootPoint, float foliageDepth, float foliageHeight, float height, float depth)
    {
        // BuildMesh passes Vector3.back * depth as `rootPoint`. With depth 2, foliageDepth 1 and
        // foliageHeight 0.5, this gives backUpVee (0,0,-3), backDown (0,-0.5,-3) and Down
        // (0,-0.5,-2): a lip that reaches foliageDepth past the back face and hangs foliageHeight
        // down.
        List<Mesh> generatedMeshes = new List<Mesh>();
    
        Vector3 backUpVeeParam = rootPoint + (Vector3.back * foliageDepth);
        Vector3 backDownParam = backUpVeeParam + (Vector3.down * foliageHeight);
        Vector3 DownParam = rootPoint + (Vector3.down * foliageHeight);

        // The foliage runs foliageDepth past both ends of the path: along -X before the first
        // point and along +X after the last.
        Vector3 firstParam = points[0] + (Vector3.left * foliageDepth);
        Vector3 secondParam = points[points.Count - 1] + (Vector3.right * foliageDepth);

        Mesh[] foliageSideMesh;
        foliageSideMesh = BuildSideFoliage(localSpaceTransform, firstParam, points[0], rootPoint, backDownParam, backUpVeeParam, height, depth, foliageHeight, foliageDepth);
        generatedMeshes.AddRange(foliageSideMesh);

        // Front cap of Foliage
        Mesh m_frontBottom = CreateEndCaps(localSpaceTransform, firstParam, new Vector3[]{backUpVeeParam, rootPoint + (Vector3.forward * depth), backDownParam, DownParam + (Vector3.forward * depth)}, true);
        generatedMeshes.Add(m_frontBottom);

        // Down facing foliage
        Mesh m_down = BuildSubMesh(localSpaceTransform, points, backUpVeeParam, rootPoint, MeshType.top);
        generatedMeshes.Add(m_down);    
        
        // Front facing foliage
        Mesh m_frontFacing = BuildSubMesh(localSpaceTransform, points, backDownParam, backUpVeeParam, MeshType.front);
        generatedMeshes.Add(m_frontFacing);
        
        // Bottom foliage
        Mesh m_bottom = BuildSubMesh(localSpaceTransform, points, DownParam, backDownParam, MeshType.bottom);
        generatedMeshes.Add(m_bottom);

        // End cap of Foliage
        Mesh m_backBottom = CreateEndCaps(localSpaceTransform, secondParam, new Vector3[]{backUpVeeParam, rootPoint + (Vector3.forward * depth), backDownParam, DownParam + (Vector3.forward * depth)}, false);
        generatedMeshes.Add(m_backBottom);

        Mesh[] sideFoliageMesh2 = BuildSideFoliage(localSpaceTransform, points[points.Count - 1], secondParam, rootPoint, backDownParam, backUpVeeParam, height, depth, foliageHeight, foliageDepth);
        generatedMeshes.AddRange(sideFoliageMesh2);

        // Returns 13 meshes in this order: 4 side pieces, front cap, down strip, front strip,
        // bottom strip, end cap, 4 side pieces. BuildMesh's array size and UpdateRenderer's slot
        // count of 19 rely on this count.
        return generatedMeshes.ToArray();
    }

    static Mesh[] BuildSideFoliage(Matrix4x4 localSpaceTransform, Vector3 point1, Vector3 point2, 
        Vector3 rootPoint, Vector3 frontLower, Vector3 frontUpper, float height, float depth, float foliageHeight, float foliageDepth)
    {
    	// Each of the four pieces is a BuildSubMesh over a two-entry path, so each is a single
    	// quad between point1 and point2. These are the end extensions from firstParam to the
    	// first point, or from the last point to secondParam.
    	Mesh[] meshes = new Mesh[4];
    	
    	List<Vector3> verts = new List<Vector3>();
        verts.Add(point1);
        verts.Add(point2);
        meshes[0] = BuildSubMesh(localSpaceTransform, verts, frontLower, frontUpper, MeshType.front);	//Front side

        // The list can be reused because BuildSubMesh copies the positions into its own vertex
        // array before returning.
        verts.Clear();
        verts.Add(point1 + (Vector3.forward * depth));
        verts.Add(point2 + (Vector3.forward * depth));
        meshes[1] = BuildSubMesh(
        	localSpaceTransform,
        	verts, 
        	frontUpper + (Vector3.back * (depth)), 
        	rootPoint, 
        	MeshType.bottom);	//Bottom side

        verts.Clear();
        verts.Add(point1 + (Vector3.down * foliageHeight));
        verts.Add(point2 + (Vector3.down * foliageHeight));
        meshes[2] = BuildSubMesh(
        	localSpaceTransform,
        	verts, 
        	frontUpper + (Vector3.forward * (depth + foliageDepth)), 
        	rootPoint + (Vector3.back * (foliageDepth)), 
        	MeshType.bottom);	//Bottom back side 

        verts.Clear();
        verts.Add(point1 + (Vector3.forward * (depth + foliageDepth)));
        verts.Add(point2 + (Vector3.forward * (depth + foliageDepth)));
        meshes[3] = BuildSubMesh(
        	localSpaceTransform,
        	verts, 
        	frontUpper, 
        	frontLower, 
        	MeshType.front);	//Back Side

        return meshes;
    }

	public void UpdateRenderer()
    {
    	// Needs both includeRenderer and an existing MeshFilter on `c`; otherwise it only logs a
    	// warning. It builds one material per submesh: 6 entries, or 19 with foliage.
    	if (c.includeRenderer && c.GetComponent<MeshFilter>() != null)
        {
            c.mRenderer = c.GetComponent<MeshRenderer>();
            if (c.mRenderer == null)
            {
                c.mRenderer = c.gameObject.AddComponent<MeshRenderer>();
            }

            c.mRenderer.enabled = true;
            
            int desireElements = 6;
            if (c.includeFoliage)
            {
            	desireElements = 19;
            }
            List<UnityEngine.Material> tempMaterials = new List<Material>(desireElements);

            // `as` yields null when the assigned object is not a Material, which sends that slot
            // down the branch that keeps its existing material.
            Material foliageMat = c.foliageMaterialObj as Material;
            Material groundMat = c.defaultMaterialObj as Material;
            bool foliageApplicable = c.includeFoliage;
            // Iterates through the expected materials to insure materials are set
            for (int i = 0; i < desireElements; ++i)
            {
            	// Ground uses the foliage material
            	if(foliageApplicable)
            	{
            		// Foliage Bottom || Foliage Sides
	            	if (i == 1 || i >= 6)
	            	{	// Use Foliage material
		                if (foliageMat != null)
		                {
		                    if (c.foliageMaterialDirty || c.includeFoliageDirty)
		                    {
		                        tempMaterials.Add(foliageMat);
		                    }
		                    else
		                    {
		                        if (i < c.mRenderer.sharedMaterials.Length)
		                        {
		                            tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                        }
		                        else
		                        {
		                            tempMaterials.Add(null);
		                        }
		                    }
		                }
		                else
		                {
		                    if (i < c.mRenderer.sharedMaterials.Length)
		                    {
		                        tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                    }
		                    else
		                    {
		                        tempMaterials.Add(null);
		                    }
		                }
	            	}
	            	else
	            	{	// Use Ground material
	            		if (groundMat != null)
		                {
		                    if (c.defaultMaterialDirty || c.includeFoliageDirty)
		                    {
		                        tempMaterials.Add(groundMat);
		                    }
		                    else
		                    {
		                        if (i < c.mRenderer.sharedMaterials.Length)
		                        {
		                            tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                        }
		                        else
		                        {
		                            tempMaterials.Add(null);
		                        }
		                    }
		                }
		                else
		                {
		                    if (i < c.mRenderer.sharedMaterials.Length)
		                    {
		                        tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                    }
		                    else
		                    {
		                        tempMaterials.Add(null);
		                    }
		                }
	            	}
            	}
            	else
            	{
					// Without foliage, slots are only filled while a dirty flag is set. If no flag
					// is set, the list stays empty and the renderer keeps its materials as they
					// are.
					if (c.defaultMaterialDirty || c.includeFoliageDirty)
	                {
	                    if (groundMat != null)
		                {
		                    if (c.defaultMaterialDirty || c.includeFoliageDirty)
		                    {
		                        tempMaterials.Add(groundMat);
		                    }
		                    else
		                    {
		                        if (i < c.mRenderer.sharedMaterials.Length)
		                        {
		                            tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                        }
		                        else
		                        {
		                            tempMaterials.Add(null);
		                        }
		                    }
		                }
		                else
		                {
		                    if (i < c.mRenderer.sharedMaterials.Length)
		                    {
		                        tempMaterials.Add(c.mRenderer.sharedMaterials[i]);
		                    }
		                    else
		                    {
		                        tempMaterials.Add(null);
		                    }
		                }
	                }
            	}
            }

            if (tempMaterials.Count > 0)
            {
                c.mRenderer.sharedMaterials = tempMaterials.ToArray();
            }
            else
            {
                // When the list is empty, the existing materials are kept unless there are fewer
                // than 6. In that case an array of empty slots replaces them, sized by
                // includeFoliage.
                if (c.mRenderer.sharedMaterials.Length < 6)
                {
	                if (c.includeFoliage)
	                {
	                	c.mRenderer.sharedMaterials = new Material[7];	
	                }
	                else
	                {
	                	c.mRenderer.sharedMaterials = new Material[6];	
	                }
                }
            }

            // All flags are cleared, so the next call keeps the assigned materials until something
            // marks a material dirty again.
            c.updateRenderer = false;
            c.defaultMaterialDirty = false;
            c.foliageMaterialDirty = false;
            c.includeFoliageDirty = false;
        }
        else
        {
            Debug.LogWarning("You must first add points (one button above)");
        }
    }

    public void GenerateNewParentName(int id)
    {
    	// Tries Platform_0, Platform_1 and so on until GameObject.Find, which only sees active
    	// objects, finds nothing. If Platform_0 and Platform_1 exist, the name becomes Platform_2.
    	// An object already named Platform_0, this one included, counts as taken.
    	if(GameObject.Find("Platform_" + id) != null)
    		GenerateNewParentName(id + 1);	//If found, try next name.
    	else
        	transform.name = ("Platform_" + id);
    }

    public string GenerateNewChildName(int id)
    {
    	// Same search as for the parent, but only over this transform's direct children. It
    	// returns the name instead of assigning it.
    	if(this.transform.FindChild("Ground_" + id) != null)
    		return GenerateNewChildName(id + 1);
    	return ("Ground_" + id);
    }

    public void CheckForDuplication()
    {
        // Collects every PlatformBuilder in the scene whose transform has this transform's name.
        // foundDupe is set only when a second match turns up.
        UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(PlatformBuilder));
        PlatformBuilder[] platformBuilders = new PlatformBuilder[objs.Length];

        for (int i = 0; i < objs.Length; ++i)
        {
            platformBuilders[i] = (PlatformBuilder)objs[i];
        }

        List<PlatformBuilder> builders = new List<PlatformBuilder>();
        bool foundOne = false;
        bool foundDupe = false;
        foreach (PlatformBuilder b in platformBuilders)
        {
            if ((transform.name == b.transform.name))
            {
                if (foundOne)
                {
                	foundDupe = true;
                }
                builders.Add(b);
                foundOne = true;
            }
        }
        if (foundDupe)
        {
            // Hidden points are shown first, so the rebuild below has child points to read.
            bool changedPointView = false;
            for (int i = 0; i < builders.Count; ++i)
            {
                if (builders[i].hidePoints == true)
                {
                    builders[i].hidePoints = false;
                    builders[i].UpdatePoints();
                    changedPointView = true;
                }
            }

            // Each match has its mesh and renderer rebuilt. Every match except this one then takes
            // the next free Platform_n in turn. With three builders named Platform_0, the two
            // others become Platform_1 and Platform_2.
            for (int i = 0; i < builders.Count; ++i)
            {
                builders[i].ClearMesh();
                builders[i].BuildMesh();
                builders[i].UpdateRenderer();

                if (this.transform != builders[i].transform)
                {
                    builders[i].GenerateNewParentName(0);
                }
            }

            // If any builder had hidden points, all matched builders are switched to hidden
            // afterwards.
            for (int i = 0; i < builders.Count; ++i)
            {
                if (changedPointView == true)
                {
                    builders[i].hidePoints = true;
                    builders[i].UpdatePoints();
                }                
            }


        }

    }

    void CheckMesh()
    {
        // Rebuilds only when a MeshFilter exists with no mesh and the hidden-point cache holds at
        // least two points. The order matters: setting hidePoints to false makes UpdatePoints
        // restore the children (and null the cache), BuildMesh reads those children, and setting
        // it to true makes UpdatePoints cache and destroy them again.
        MeshFilter mf = c.gameObject.GetComponent<MeshFilter>();

        if (mf != null && mf.sharedMesh == null && c.points != null && c.points.Count > 1)
        {
            c.hidePoints = false;
            this.UpdatePoints();
            this.BuildMesh();
            c.hidePoints = true;
            this.UpdatePoints();
        }
    }
}
