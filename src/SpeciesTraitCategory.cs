/// <summary>
/// Trait groups; SpeciesTraitLibrary makes Age and Color traits exclude each other.
/// </summary>
public enum SpeciesTraitCategory
{
    Age,
    Color,
    Mind
}
