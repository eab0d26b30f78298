/*
 * Asset that lists the thumbnail prefabs; each prefab is matched to a level by its name.
 */
using UnityEngine;

public class LevelThumbnails : ScriptableObject
{
    public GameObject[] prefabs;
}
