/*
 * Configures one PlanetAsset through chained setters; Build returns it uncopied.
 */
using UnityEngine;

public class PlanetBuilder
{
    private PlanetAsset p;
    public PlanetBuilder(string id)
    {
        p = new PlanetAsset(id);
    }

    public PlanetBuilder SetBiomeGroup(string biomeGroupId)
    {
        p.biomeGroupId = biomeGroupId;
        return this;
    }
    public PlanetBuilder SetRarity(int r)
    {
        // Clamps to 1 through 10: 0 becomes 1, 15 becomes 10 and 7 stays; the asset keeps 1 if
        // this is never called.
        p.rarity = Mathf.Clamp(r, 1, 10);
        return this;
    }
    public PlanetBuilder SetName(string name)
    {
        p.planetName = name;
        return this;
    }

    public PlanetBuilder SetDescription(string desc)
    {
        p.description = desc;
        return this;
    }

    public PlanetAsset Build()
    {
        return p;
    }
}
