/*
 * Defines a godpower whose tile-click handler takes a cell position, a tile and a GodpowerAsset.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class GodpowerAsset : Asset
{
    public string name;
    public string description;
    public Action<Vector3Int, TileBase, GodpowerAsset> onTileClicked;

    public GodpowerAsset(string id): base(id)
    {
    }
}
