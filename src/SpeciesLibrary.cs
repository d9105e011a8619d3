using System.Collections.Generic;

public static class SpeciesLibrary
{
    public static List<SpeciesAsset> Species => _species;
    static List<SpeciesAsset> _species = new List<SpeciesAsset>();

    /// <summary>
    /// Each species has one age trait (when its actors count as adults) and one colour trait (the
    /// view tint). Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterSpecies()
    {
        // The only species with eras and buildings; its cities plan houses.
        var HUMAN = new SpeciesBuilder("human_species")
        .SetName("Humans")
        .SetEras(true)
        .AddTrait("adult_age_18")
        .AddTrait("color_none")
        .AddBuilding("house")
        .Build();
        _species.Add(HUMAN);

        var PEANUT = new SpeciesBuilder("peanut_species")
        .SetName("Peanuts")
        .AddTrait("adult_age_10")
        .AddTrait("color_none")
        .Build();
        _species.Add(PEANUT);

        var SHEEP = new SpeciesBuilder("sheep_species")
        .SetName("Sheep")
        .AddTrait("adult_age_3")
        .AddTrait("color_white")
        .Build();
        _species.Add(SHEEP);

        var BLOB = new SpeciesBuilder("blob_species")
        .SetName("Blobs")
        .AddTrait("adult_immediate")
        .AddTrait("color_green")
        .Build();
        _species.Add(BLOB);
    }
}
