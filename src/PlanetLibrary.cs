using System.Collections.Generic;

public static class PlanetLibrary
{
    public static List<PlanetAsset> Planets => _planets;
    static List<PlanetAsset> _planets = new List<PlanetAsset>();

    /// <summary>
    /// One planet per biome group. Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterPlanets()
    {
        var TEMPERATE = new PlanetBuilder("temperate_planet")
        .SetName("Temperate")
        .SetBiomeGroup("temperate")
        .Build();
        _planets.Add(TEMPERATE);

        var DESERT = new PlanetBuilder("desert_planet")
        .SetName("Desert")
        .SetBiomeGroup("desert")
        .Build();
        _planets.Add(DESERT);
    }
}
