// Stand-in for the Prime31 plug-ins' demo screens' base class.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
