using System.Linq;
using UnityEngine;

// This script destroys its GameObject if another GameObject with this script and the same name already exists.

public class SingleGameObjectWithName : MonoBehaviour
{
    void Awake()
    {
        // Example: two objects named GameRoot both run this, and the one that finds the other
        // destroys itself, so a scene that is loaded again keeps its first copy.
        SingleGameObjectWithName[] otherSingleGameObjects = FindObjectsOfType<SingleGameObjectWithName>();
        bool isDuplicated = otherSingleGameObjects.Any(
            s => s != this && s.gameObject.name == gameObject.name
        );
        if (isDuplicated)
            DestroyImmediate(gameObject);
    }
}
