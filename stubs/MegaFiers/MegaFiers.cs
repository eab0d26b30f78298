// Stand-in for the mesh-deformation plug-in's components: the game only names their types (to keep
// them on replay copies); they deform nothing.
using UnityEngine;

public class MegaModifyObject : MonoBehaviour
{
}

public class MegaMorph : MonoBehaviour
{
}
