/// <summary>
/// Fills one SpeciesAsset step by step.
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

    /// <summary>
    /// The id goes into buildingIds, whatever the parameter name says.
    /// </summary>
    public SpeciesBuilder AddBuilding(string traitId)
    {
        _asset.buildingIds.Add(traitId);
        return this;
    }

    public SpeciesBuilder SetEras(bool shit)
    {
        _asset.hasEras = shit;
        return this;
    }


    /// <summary>
    /// Returns the same instance on every call.
    /// </summary>
    public SpeciesAsset Build()
    {
        return _asset;
    }
}
