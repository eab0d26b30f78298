using System.Collections.Generic;
using UnityEngine;

namespace PlatformBuilderNameSpace {
    /// <summary>
    /// A way of building a platform's terrain mesh, as PlatformBuilder drives it in the editor.
    /// </summary>
    public interface IPlatformBuilder {
        Transform handles { get; }
        Vector3[] verts { get; set; }
        Mesh platformMesh { get; }
        void Start();
        void BuildMesh();
        void ModifyVectorPoints(bool enable);
        void ClearMesh();
        void DestroyMesh();
        void DrawGizmos();
        List<GameObject> GetIndividualPoints();
        GameObject AddPoint();
        void UpdatePoints();
        void UpdateRenderer();
        void GenerateNewParentName(int id);
        string GenerateNewChildName(int id);
    }
}
