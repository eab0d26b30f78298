/*
 * Calls SetActive on each direct child of a transform; a null transform is ignored.
 */
using UnityEngine;

public static class TransformExtensions
{
	public static void SetChildrenActive(this Transform transform, bool isActive)
	{
		if(transform == null)
			return;
		
		for(int i=0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);

			if(child == null)
				continue;

			child.gameObject.SetActive(isActive);
		}
	}
}
