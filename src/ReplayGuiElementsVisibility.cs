/*
 * Hides all direct children while the Pauser is paused and restores their saved active flags when
 * it resumes.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class ReplayGuiElementsVisibility : InitializationBehaviour
{
	private Pauser pauser;
	private Dictionary<GameObject, bool> gameObjectActivities = new Dictionary<GameObject, bool>();

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out pauser));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (pauser.isPaused)
		{
			foreach (Transform c in transform)
			{
				GameObject go = c.gameObject;
				// Each child's own active flag is saved before it is hidden. On resume, a child
				// with no saved entry is left as it is.
				gameObjectActivities[go] = go.activeSelf;
				go.SetActive(false);
			}
		}
		else
		{
			foreach (Transform c in transform)
			{
				GameObject go = c.gameObject;
				bool wasActive;
				if (gameObjectActivities.TryGetValue(go, out wasActive))
				{
					go.SetActive(wasActive);
				}
			}
			// Cleared after restoring, so the next pause starts from an empty record.
			gameObjectActivities.Clear();
		}
	}
}
