/*
 * Configures one BuildingAsset through chained setters that change the instance made in the
 * constructor; Build returns it without copying.
 */
using UnityEngine;

public class BuildingBuilder
{
    private BuildingAsset _asset;

    public BuildingBuilder(string id)
    {
        _asset = new BuildingAsset(id);
    }

    public BuildingBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    /// <summary>
    /// Records the resource by id only, with no lookup, so an unknown id is accepted; repeated
    /// calls add separate entries, so wood 5 twice gives two entries, not wood 10.
    /// </summary>
    public BuildingBuilder AddResourceToBuild(string resourceId, int amount)
    {
        _asset.resourcesToBuild.Add(new ResourceCost { id = resourceId, amount = amount });
        return this;
    }

    /// <summary>
    /// The int, float and string overloads are picked by argument type and all forward to
    /// stats.Set.
    /// </summary>
    public BuildingBuilder SetStat(string statName, int value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public BuildingBuilder SetStat(string statName, float value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public BuildingBuilder SetStat(string statName, string value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public BuildingBuilder SetCanBeBuilt(bool value)
    {
        _asset.canBeBuilt = value;
        return this;
    }

    public BuildingBuilder SetEra(Era era)
    {
        _asset.era = era;
        return this;
    }

    public BuildingBuilder SetCategory(BuildingCategory cat)
    {
        _asset.category = cat;
        return this;
    }
    public BuildingAsset Build()
    {
        return _asset;
    }
}
