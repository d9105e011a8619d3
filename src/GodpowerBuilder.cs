/*
 * Fills one GodpowerAsset through chained setters and returns that same instance from Build.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

public class GodpowerBuilder
{
    private GodpowerAsset _power;

    public GodpowerBuilder(string id)
    {
        _power = new GodpowerAsset(id);
    }

    public GodpowerBuilder SetName(string name)
    {
        _power.name = name;
        return this;
    }

    public GodpowerBuilder SetDescription(string desc)
    {
        _power.description = desc;
        return this;
    }

    /// <summary>
    /// Replaces any earlier handler rather than adding to it, so only the last action passed is
    /// kept.
    /// </summary>
    public GodpowerBuilder SetAction(Action<Vector3Int, TileBase, GodpowerAsset> action)
    {
        _power.onTileClicked = action;
        return this;
    }

    public GodpowerAsset Build()
    {
        return _power;
    }
}
