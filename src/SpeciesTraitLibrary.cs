using System.Collections.Generic;

public static class SpeciesTraitLibrary
{
    public static List<SpeciesTraitAsset> SpeciesTraits => _speciestraits;
    static List<SpeciesTraitAsset> _speciestraits = new List<SpeciesTraitAsset>();

    /// <summary>
    /// Each age trait is the opposite of every other age trait, and each colour trait of every
    /// other colour trait, so a species keeps one of each. Call once, because repeat calls append
    /// duplicates.
    /// </summary>
    public static void RegisterSpeciesTraits()
    {
        AddExclusiveGroup(SpeciesTraitCategory.Age,
            ("adult_immediate", "Born Adult"),
            ("adult_age_3", "Adult at 3"),
            ("adult_age_10", "Adult at 10"),
            ("adult_age_18", "Adult at 18"),
            ("adult_age_50", "Adult at 50"));

        AddExclusiveGroup(SpeciesTraitCategory.Color,
            ("color_none", "Uncoloured"),
            ("color_red", "Red"),
            ("color_blue", "Blue"),
            ("color_green", "Green"),
            ("color_black", "Black"),
            ("color_white", "White"),
            ("color_iridescent", "Iridescent"));

        // Hivemind species skip the needs of CoreBehavior.
        var HIVEMIND = new SpeciesTraitBuilder("hivemind")
        .SetName("Hivemind")
        .SetDescription("Members do not look after their own needs.")
        .SetCategory(SpeciesTraitCategory.Mind)
        .Build();
        _speciestraits.Add(HIVEMIND);

        // Freethinkers stop chopping trees when afraid or exhausted.
        var FREETHINKER = new SpeciesTraitBuilder("freethinker")
        .SetName("Freethinker")
        .SetDescription("Members stop working when afraid or exhausted.")
        .SetCategory(SpeciesTraitCategory.Mind)
        .Build();
        _speciestraits.Add(FREETHINKER);
    }

    static void AddExclusiveGroup(SpeciesTraitCategory category, params (string id, string name)[] traits)
    {
        foreach (var trait in traits)
        {
            var builder = new SpeciesTraitBuilder(trait.id)
            .SetName(trait.name)
            .SetCategory(category);
            foreach (var other in traits)
            {
                if (other.id != trait.id)
                    builder.AddOpposite(other.id);
            }
            _speciestraits.Add(builder.Build());
        }
    }
}
