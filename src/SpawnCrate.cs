/*
 * Each frame that T is pressed, spawns an instance of cratePrefab as a child of this object.
 */
using UnityEngine;

public class SpawnCrate : MonoBehaviour 
{
	public GameObject cratePrefab;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.T))
		{
			GameObject crateInstance = Instantiate(cratePrefab) as GameObject;
			crateInstance.transform.parent = this.transform;
		}
	}
}
