/*
 * A MonoBehaviour with empty Start and Update methods, so attaching it changes nothing.
 */
using UnityEngine;

public class VehicleDisplay : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
