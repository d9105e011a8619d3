using System.Collections.Generic;
using UnityEngine;

public static class BuildingLibrary
{
    public static List<BuildingAsset> Buildings => _buildings;
    static List<BuildingAsset> _buildings = new List<BuildingAsset>();

    /// <summary>
    /// Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterBuildings()
    {
        // Placed by Province when a nation is founded, never planned.
        var CAMPFIRE = new BuildingBuilder("campfire")
        .SetName("Campfire")
        .SetCanBeBuilt(false)
        .Build();
        _buildings.Add(CAMPFIRE);

        // Species start in the first era, so the house is plannable from the start once the
        // province holds the wood. One wood, since expansion spends the province's wood on land as
        // soon as it covers a biome's cost (BiomeLibrary: 2 to 4), so the planner seldom finds more.
        var HOUSE = new BuildingBuilder("house")
        .SetName("House")
        .SetCategory(BuildingCategory.Home)
        .AddResourceToBuild("wood", 1)
        .SetEra(Era.Primitive)
        .SetCanBeBuilt(true)
        .Build();
        _buildings.Add(HOUSE);
    }
}
