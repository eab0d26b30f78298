/*
 * Runs in edit mode as well as play mode and forwards Unity callbacks and editing commands to an
 * IPlatformBuilder controller, created lazily as a Platform bound to this component and the
 * serialized isLegacy flag. Most public methods are one-line delegations, while the serialized
 * fields keep the platform's sizes, points, materials and paired dirty flags on the component,
 * which the controller holds a reference to. UpdateMeshModifier adds a vertex-editing mode: when
 * modifyVectorPoints changes it asks the controller to create or destroy per-vertex handle
 * objects, and while the mode stays on it copies handle positions back into the mesh vertices.
 */
using System;
using System.Collections.Generic;
using PlatformBuilderNameSpace;
using PrefabEvolution;
using UnityEngine;


//Force this script to execute in edit mode
[ExecuteInEditMode]
[Serializable]
public class PlatformBuilder : MonoBehaviour {
    #region Variables

    [HideInInspector] [SerializeField] private IPlatformBuilder _platform;
    [HideInInspector] [SerializeField] private UnityEngine.Object _foliageMaterialObj;
    [HideInInspector] [SerializeField] private UnityEngine.Object _defaultMaterialObj;
    /// <summary>
    /// Read only when the platform getter first creates the controller, so later changes don't
    /// reach an existing controller.
    /// </summary>
    [HideInInspector] [SerializeField] private bool isLegacy = true;

    //This is the height of the entire platform including the top grass part.
    [HideInInspector] [SerializeField] public float foliageHeight = 3;

    //This is the depth of the entire platform including the top grass part.
    [SerializeField] [HideInInspector] public float foliageDepth = 1;

    [HideInInspector] [SerializeField] public float height = 5;
    [SerializeField] [HideInInspector] public float depth = 2;
    [SerializeField] [HideInInspector] public List<Point> points = new List<Point>();
    [SerializeField] [HideInInspector] private bool _includeFoliage = false;
    [SerializeField] [HideInInspector] public bool includeFoliageDirty = false;
    [HideInInspector] [SerializeField] public bool includeFoliage;
    [SerializeField] [HideInInspector] public MeshRenderer mRenderer;
    [HideInInspector] [SerializeField] public UnityEngine.Object foliageMaterialObj;
    [HideInInspector] [SerializeField] public bool foliageMaterialDirty = false;
    [HideInInspector] [SerializeField] public bool rendererChanged;
    [HideInInspector] [SerializeField] public bool updateRenderer = false;
    [HideInInspector] [SerializeField] public bool includeRenderer = false;
    [HideInInspector] [SerializeField] public UnityEngine.Object defaultMaterialObj;
    [HideInInspector] [SerializeField] public bool defaultMaterialDirty = false;
    [HideInInspector] [SerializeField] public bool hidePoints;
    [HideInInspector] [SerializeField] public bool hidePointsDirty;

    [SerializeField] [HideInInspector] public bool modifyVectorPoints = false;
    /// <summary>
    /// Starts out different from modifyVectorPoints (true vs false), so the first
    /// UpdateMeshModifier call sees a change and calls ModifyVectorPoints(false) once.
    /// </summary>
    [SerializeField] [HideInInspector] private bool modifyVectorPointsDirty = true;

    #endregion

    [HideInInspector]
    [SerializeField]
    // define the controller to be used.
    public IPlatformBuilder platform {
        // Every callback goes through this getter, so Start, OnDestroy and OnDrawGizmos each get a
        // controller even when none was made before.
        get {
            if (_platform == null) {
                _platform = new Platform(this, isLegacy);
            }

            return _platform;
        }
    }

    public static GameObject[] PointObjs {
        get { return LegacyPlatformBuilder.PointObjs; }
    }

    // Initialization.
    void Start() {
        platform.Start();
    }

    void Update() {
    }

    public void UpdateMeshModifier() {
        // Comparing against the last applied value means handles are created or destroyed only on
        // a transition, not on every call.
        if (modifyVectorPoints != modifyVectorPointsDirty) {
            // enable/disable handles and what not
            platform.ModifyVectorPoints(modifyVectorPoints);
            modifyVectorPointsDirty = modifyVectorPoints;
        }

        // While the mode stays on, each call pushes the current handle positions into the mesh.
        if (modifyVectorPoints) {
            UpdateModifyVectorPoints();
        }
    }

    //Cleans up when we delete the object
    void OnDestroy() {
        platform.DestroyMesh();
    }

    // Note: if paraent object of the platform object is moved the point up down left and right may not work as expected. 
    private void OnDrawGizmos() {
        platform.DrawGizmos();
    }

    public List<GameObject> GetIndividualPoints() {
        return platform.GetIndividualPoints();
    }

    public GameObject AddPoint() {
        return platform.AddPoint();
    }

    public void UpdatePoints() {
        platform.UpdatePoints();
    }

    //This function removes drawings the pasted mesh
    public void ClearMesh() {
        platform.ClearMesh();
    }

    public void BuildMesh() {
        platform.BuildMesh();
    }

    public void UpdateRenderer() {
        platform.UpdateRenderer();
    }

    public void GenerateNewParentName(int id) {
        platform.GenerateNewParentName(id);
    }

    public string GenerateNewChildName(int id) {
        return platform.GenerateNewChildName(id);
    }

    public void UpdateModifyVectorPoints() {
        // update the vertex points from the handles
        int i = 0;
        // Without a handle container there is nothing to read, so the mode is switched off; the
        // next UpdateMeshModifier then sees the flags differ and calls ModifyVectorPoints(false).
        if (platform.handles == null) {
            modifyVectorPoints = false;
            return;
        }

        // Children come back in sibling order, the order ModifyVectorPoints created them in, so
        // handle i maps to vertex i; InverseTransformPoint turns the world position into this
        // object's local space, the space the mesh vertices are stored in.
        foreach (Transform t in platform.handles) {
            platform.verts[i] = transform.InverseTransformPoint(t.position);
            i++;
        }

        Debug.Log(platform.platformMesh.vertices.Length == platform.verts.Length);
        // The array is only assigned when its length matches the mesh's vertex count, and bounds
        // and normals are then recomputed so culling and lighting follow the moved vertices.
        if (platform.platformMesh.vertices.Length == platform.verts.Length) {
            platform.platformMesh.vertices = platform.verts;
            platform.platformMesh.RecalculateBounds();
            platform.platformMesh.RecalculateNormals();
        }
    }

    /// <summary>
    /// Serializable record of one point's id, name, position and Bezier handle data, the element
    /// type of the points list.
    /// </summary>
    [Serializable]
    public class Point {
        public int ID;
        public Vector3 Position;
        public string Name;
        public bool IsBezier;
        public PlatformPoint.BezierHandle Handle;

        public Point(int id, string name, Vector3 position, bool isBezier, PlatformPoint.BezierHandle handle) {
            this.ID = id;
            this.Position = position;
            this.Name = name;
            this.IsBezier = isBezier;
            this.Handle = handle;
        }
    }
}
