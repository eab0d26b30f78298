// Stand-in for the third-party audio toolkit plug-in: its object pool; nothing is pooled here.
using UnityEngine;

public static class ObjectPoolController
{
	/// <summary>Objects are never pooled here, so this destroys the object as Object.Destroy does.</summary>
	public static void Destroy(GameObject obj)
	{
		Object.Destroy(obj);
	}
}
