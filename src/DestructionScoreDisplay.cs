/*
 * For each obstacle the destruction scorer reports, spawns a popup from the prefab under this
 * object. The popup is placed over the obstacle's world position, shows its points and is
 * destroyed 0.75 s later. Live popups are tracked in a list, so disabling this component destroys
 * any still on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using TordeRel;

public class DestructionScoreDisplay : InitializationBehaviour 
{
	public GameObject destructionPopupPrefab;
	
	DestructionScorer destructionScorer;
	Camera guiCamera;
	
	/// <summary>
	/// This list holds the popups whose timed delete has not yet run. DeletePopupIn removes each
	/// popup from it, and OnDisableEx empties it.
	/// </summary>
	List<GameObject> popups = new List<GameObject>();

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll (base.AwakeEx (), GetService (out destructionScorer), GetService (out guiCamera));
		
		this.destructionScorer.ObstacleDestroyed += this.OnObstacleDestroyed;
	}

	/// <summary>
	/// Any popup still waiting for its timed delete is destroyed here, and the list is cleared so
	/// it holds no destroyed objects.
	/// </summary>
	protected override void OnDisableEx ()
	{
		for (int i = 0; i < this.popups.Count; i++) {
			GameObject popup = this.popups[i];
			Destroy(popup);
		}
		this.popups.Clear();
		base.OnDisableEx ();
	}

	protected override void OnDestroyEx ()
	{
		// The null check covers destruction before AwakeEx resolved the scorer, when there is no
		// subscription to remove.
		if (this.destructionScorer != null)
			this.destructionScorer.ObstacleDestroyed -= this.OnObstacleDestroyed;
		base.OnDestroyEx ();
	}
	
	void OnObstacleDestroyed (string id, int points, Vector3 worldPosition)
	{
		GameObject popup = this.destructionPopupPrefab.Instantiate (this.transform);

		popup.GetComponent<UIInWorldPositioner>().SetCameras(this.guiCamera, Camera.main);
		popup.GetComponent<UIInWorldPositioner> ().SetTargetWorldPosition (worldPosition);
		popup.GetComponentInChildren<Text> ().text = points.ToString ();

		this.popups.Add (popup);
		// Each popup gets its own coroutine, so overlapping destructions expire independently.
		this.StartCoroutine (this.DeletePopupIn (popup, 0.75f));
	}
	
	IEnumerable DeletePopupIn (GameObject popup, float seconds)
	{
		yield return new WaitForSeconds (seconds);

		popups.Remove (popup);
		Destroy (popup);
	}
}
