/*
 * Shows the build plane and switches its material between an 8x8 and a 4x4 grid, remembering the
 * choice so callers can read it and get the matching step size. AwakeEx enables the renderer and
 * box collider and caches the collider; Start then applies the current grid, which is Grid8x8
 * unless set earlier because that is the enum's first value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class ConstructionPlane : InitializationBehaviour
{
    public enum Grid
    {
        Grid8x8, Grid4x4
    }

    public Material grid4x4;

    public Material grid8x8;

    [NonSerialized]
    private Grid currentGrid;

    private Collider planeCollider;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());

        renderer.enabled = true;

        gameObject.GetComponent<BoxCollider>().enabled = true;
        planeCollider = collider;
    }

    void Start()
    {
        SetGrid(currentGrid);
    }

    public Grid GetCurrentGrid()
    {
        return currentGrid;
    }

    internal void SetGrid(Grid grid)
    {
        Material material = null;

        switch (grid)
        {
            case Grid.Grid4x4: material = grid4x4; break;
            case Grid.Grid8x8: material = grid8x8; break;
            default: throw new InvalidOperationException("The grid enum value is invalid!");
        }

        renderer.material = material;

        currentGrid = grid;
    }

    internal Collider GetCollider()
    {
        return planeCollider;
    }

    /// <summary>
    /// Step that matches the grid: 1 for Grid4x4, 0.5 for the finer Grid8x8.
    /// </summary>
    internal float GetRoundingInterval()
    {
        switch (currentGrid)
        {
            case Grid.Grid4x4: return 1;
            case Grid.Grid8x8: return 0.5f;
            default: throw new InvalidOperationException("The grid enum value is invalid!");
        }
    }
}
