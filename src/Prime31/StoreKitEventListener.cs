/*
 * An empty Unity component class in the Prime31 namespace, with no members.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Prime31
{
	public class StoreKitEventListener : MonoBehaviour
	{

	}
}
