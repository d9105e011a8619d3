using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition of a biome: its tiles, far-view colours, trees and what a province pays to claim
/// one of its cells.
/// </summary>
[Serializable]
public class BiomeAsset : Asset
{
    public string farColorHex;
    public string farColorHex2;
    public List<Sprite> tileSprites = new List<Sprite>();
    public string[] treeIds;
    public bool sparse;
    public List<BiomeResourceCost> expansionCosts = new List<BiomeResourceCost>();

    public BiomeAsset(string id) : base(id)
    {
    }
}

[Serializable]
public class BiomeResourceCost
{
    public ItemAsset resource;
    public int amount;
}
