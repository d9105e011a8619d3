/*
 * Registers biome groups, each a named list of biome ids, into a static list exposed by
 * BiomeGroups. A biome id may belong to several groups, as sand does here for temperate and
 * desert.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BiomeGroupLibrary
{

    public static List<BiomeGroupAsset> BiomeGroups => _biomegroups;
    static List<BiomeGroupAsset> _biomegroups = new List<BiomeGroupAsset>();
    public static void RegisterBiomeGroups()
    {
        var TEMPERATE = new BiomeGroupBuilder("temperate")
        .AddBiomeId("grass")
        .AddBiomeId("sand")
        .Build();
        _biomegroups.Add(TEMPERATE);

        var DESERT = new BiomeGroupBuilder("desert")
        .AddBiomeId("sand")
        .AddBiomeId("rock")
        .Build();
        _biomegroups.Add(DESERT);
    }
}
