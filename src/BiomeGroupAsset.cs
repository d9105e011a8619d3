using System;
using System.Collections.Generic;

/// <summary>
/// A set of biomes, by id, that a planet is made of.
/// </summary>
[Serializable]
public class BiomeGroupAsset : Asset
{
    public List<string> biomeIds = new List<string>();

    public BiomeGroupAsset(string id) : base(id)
    {
    }
}
