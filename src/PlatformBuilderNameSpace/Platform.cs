/*
 * Adapts LegacyPlatformBuilder to IPlatformBuilder: the constructor copies the owning component
 * and its transform into inherited fields, and Start and BuildMesh run the inherited behaviour
 * only when useLegacyCode is set. The explicit interface members forward to inherited methods of
 * the same name. It also holds the vertex-editing state: ModifyVectorPoints(true) copies the mesh
 * vertices into verts and builds a "Handles" child with one object per vertex, which
 * PlatformBuilder.UpdateModifyVectorPoints reads back. ModifyVectorPoints(false) destroys those
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlatformBuilderNameSpace {
    public class Platform : LegacyPlatformBuilder, IPlatformBuilder {
        private Mesh _platformMesh;
        public bool useLegacyCode;

        public Platform(PlatformBuilder p, bool useLegacy) {
            this.transform = p.transform;
            this.c = p;
            this.useLegacyCode = useLegacy;
        }

        public Vector3[] verts { get; set; }
        public Transform handles { get; set; }

        public Mesh platformMesh {
            get {
                // Fetched from the MeshFilter on first use and cached; the setter lets callers
                // replace the cached mesh.
                if (_platformMesh == null) {
                    _platformMesh = transform.GetComponent<MeshFilter>().sharedMesh;
                }

                return _platformMesh;
            }
            set { _platformMesh = value; }
        }

        public override void Start() {
            if (useLegacyCode) {
                base.Start();
            }
        }

        public void Update() { }

        public override void BuildMesh() {
            if (useLegacyCode) {
                base.BuildMesh();
            }
        }

        // Enable this if a new way of editing the mesh has to be used.
        public void ModifyVectorPoints(bool enable) {
            if (enable) {
                // create handles for each vertex
                if (useLegacyCode) {
                    // In legacy mode the cache is refreshed from the MeshFilter instead of
                    // trusting the earlier cached mesh.
                    platformMesh = transform.GetComponent<MeshFilter>().sharedMesh;
                }

                // Mesh.vertices hands back a copy, so verts is edited separately and only reaches
                // the mesh when assigned back.
                verts = platformMesh.vertices;
                Vector3 worldSpacePos;
                GameObject handle = new GameObject("Handles");
                handle.transform.position = transform.position;
                handle.transform.parent = transform;
                handles = handle.transform;
                // One handle per vertex, in vertex order, so child index equals vertex index; for
                // example a 24-vertex mesh gives 24 handles, each placed at its vertex's world
                // position.
                foreach (var pos in verts) {
                    worldSpacePos = transform.TransformPoint(pos);
                    GameObject obj = new GameObject("handle");
                    obj.transform.position = worldSpacePos;
                    obj.transform.parent = handle.transform;
                }
            }
            else {
                // destroy handles
                if (handles != null) {
                    // Children are destroyed first and then the container; DestroyImmediate is
                    // used because this also runs in edit mode.
                    foreach (Transform h in handles) {
                        GameObject.DestroyImmediate(h.gameObject);
                    }

                    GameObject.DestroyImmediate(handles.gameObject);
                }
            }
        }

        /// <summary>
        /// Explicit interface members, each forwarding to the inherited method of the same name.
        /// </summary>
        void IPlatformBuilder.ClearMesh() {
            ClearMesh();
        }

        void IPlatformBuilder.DestroyMesh() {
            DestroyMesh();
        }

        void IPlatformBuilder.DrawGizmos() {
            DrawGizmos();
        }

        List<GameObject> IPlatformBuilder.GetIndividualPoints() {
            return GetIndividualPoints();
        }

        GameObject IPlatformBuilder.AddPoint() {
            return AddPoint();
        }

        void IPlatformBuilder.UpdatePoints() {
            UpdatePoints();
        }

        void IPlatformBuilder.UpdateRenderer() {
            UpdateRenderer();
        }

        void IPlatformBuilder.GenerateNewParentName(int id) {
            GenerateNewParentName(id);
        }

        string IPlatformBuilder.GenerateNewChildName(int id) {
            return GenerateNewChildName(id);
        }
    }
}
