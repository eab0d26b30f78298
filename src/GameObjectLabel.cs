/*
 * Holds a color that can be edited in the Inspector and defaults to red; OnEnable does nothing.
 */
using System;
using UnityEngine;
using TordeRel;
using Object = System.Object;

public class GameObjectLabel : MonoBehaviour
{
    [SerializeField]
    private Color color = Color.red;

    void OnEnable()
    {
    }
}
