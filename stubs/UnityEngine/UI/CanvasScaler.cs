// Stand-in for the Unity engine: canvas scaler (no setting of it is read, so it holds none).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
	}
}
