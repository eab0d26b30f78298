/*
 * Inspector data for an environment: terrain and background prefabs, a ground material, default
 * and water gradient colors, and prefab lists with placement settings for the coastline and the
 * ground.
 */
using System;
using UnityEngine;

[Serializable()]
public class PrefabToDistribute
{
	public GameObject obj;
	public float yOffset;
	public float heightVariation;
	public float minScale = 0.5f;
	public float maxScale = 1.5f;
	public bool randomYRotation = true;
	public float probability = 1.0f;
	public bool avoidGameplayLayer = true;
}

public class EnvironmentSettings: MonoBehaviour
{
	public GameObject loftTerrain1Prefab;
	public GameObject loftTerrain2Prefab;
	public GameObject backgroundLoftPrefab;
	public Material groundSectionMaterial;
	public Color gradientColorDefault;
	public Color gradientColorWater;
	public PrefabToDistribute coastLineObject;
	public PrefabToDistribute[] coastLineObjects;
	public PrefabToDistribute[] groundObjects;
}
