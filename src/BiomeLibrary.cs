using System.Collections.Generic;
using UnityEngine;

public static class BiomeLibrary
{
    public static List<BiomeAsset> Biomes => _biomes;
    static List<BiomeAsset> _biomes = new List<BiomeAsset>();

    /// <summary>
    /// Expansion costs look up their item now, so items must be registered first. Every biome
    /// costs wood, the resource provinces collect. Call once, because repeat calls append
    /// duplicates.
    /// </summary>
    public static void RegisterBiomes()
    {
        var GRASS = new BiomeBuilder("grass")
        .AddTile(Resources.Load<Sprite>("tiles/grass"))
        .SetFarColor("#4F9A3A")
        .SetFarColor2("#5FAE45")
        .SetTrees("whip", "whirly", "wisp")
        .AddResource("wood", 3)
        .Build();
        _biomes.Add(GRASS);

        // The cacti give no wood, and sand grows them sparsely.
        var SAND = new BiomeBuilder("sand")
        .AddTile(Resources.Load<Sprite>("tiles/sand"))
        .SetFarColor("#D9C27A")
        .SetFarColor2("#E6D08C")
        .SetTrees("cacti1", "cacti2", "cacti3", "cacti4")
        .SetSparse(true)
        .AddResource("wood", 2)
        .Build();
        _biomes.Add(SAND);

        // Wisps give desert planets a source of wood.
        var ROCK = new BiomeBuilder("rock")
        .AddTile(Resources.Load<Sprite>("tiles/rock"))
        .SetFarColor("#7D7D7D")
        .SetFarColor2("#8E8E8E")
        .SetTrees("wisp")
        .AddResource("wood", 4)
        .Build();
        _biomes.Add(ROCK);
    }
}
