/// <summary>
/// Builds one SpeciesAsset through chained setters; trait and building ids are appended in call
/// order without duplicate checks or lookup, and Build returns the same instance rather than a
/// copy.
/// </summary>
public class SpeciesBuilder
{
    private SpeciesAsset _asset;

    public SpeciesBuilder(string id)
    {
        _asset = new SpeciesAsset(id);
    }

    public SpeciesBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    public SpeciesBuilder AddTrait(string traitId)
    {
        _asset.traitIds.Add(traitId);
        return this;
    }

    public SpeciesBuilder AddBuilding(string buildingId)
    {
        _asset.buildingIds.Add(buildingId);
        return this;
    }

    public SpeciesBuilder SetEras(bool hasEras)
    {
        _asset.hasEras = hasEras;
        return this;
    }


    public SpeciesAsset Build()
    {
        return _asset;
    }
}
