/// <summary>
/// Collects biome ids into one BiomeGroupAsset, skipping null or empty ids; Build returns the same
/// instance the constructor made.
/// </summary>
public class BiomeGroupBuilder
{
    private BiomeGroupAsset g;

    public BiomeGroupBuilder(string id)
    {
        g = new BiomeGroupAsset(id);
    }

    public BiomeGroupBuilder AddBiomeId(string biomeId)
    {
        if (!string.IsNullOrEmpty(biomeId))
            g.biomeIds.Add(biomeId);
        return this;
    }

    public BiomeGroupAsset Build()
    {
        return g;
    }
}
