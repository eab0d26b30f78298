/*
 * Serializable settings for one vehicle prefab, its spacing and run count.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleSpecs
{
	[Tooltip("If no name is given, the prefab's name will be used.")]
	public string name;

	public GameObject Prefab;

	public float offsetBetweenVehicles = 3f;

	public int runCount = 2;
}
