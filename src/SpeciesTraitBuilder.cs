/// <summary>
/// Builds one SpeciesTraitAsset through chained setters; AddOpposite skips ids already listed, so
/// adding "x" twice leaves one entry, while the other setters overwrite their field. Build returns
/// the instance made in the constructor itself, not a copy.
/// </summary>
public class SpeciesTraitBuilder
{
    private SpeciesTraitAsset _asset;

    public SpeciesTraitBuilder(string id)
    {
        _asset = new SpeciesTraitAsset(id);
    }

    public SpeciesTraitBuilder SetName(string name)
    {
        _asset.name = name;
        return this;
    }

    public SpeciesTraitBuilder SetDescription(string desc)
    {
        _asset.description = desc;
        return this;
    }

    public SpeciesTraitBuilder SetCategory(SpeciesTraitCategory category)
    {
        _asset.category = category;
        return this;
    }

    public SpeciesTraitBuilder AddOpposite(string traitId)
    {
        if (!_asset.oppositeTraitIds.Contains(traitId))
        {
            _asset.oppositeTraitIds.Add(traitId);
        }
        return this;
    }

    public SpeciesTraitAsset Build()
    {
        return _asset;
    }
}
