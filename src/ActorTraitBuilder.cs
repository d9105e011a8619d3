/*
 * Builds an ActorTraitAsset through chained calls that each set one field of the instance made in
 * the constructor and return the builder; Build returns that instance itself.
 */
using UnityEngine;

public class ActorTraitBuilder
{
    private ActorTraitAsset _asset;

    public ActorTraitBuilder(string id)
    {
        _asset = new ActorTraitAsset(id);
    }

    public ActorTraitBuilder SetName(string name)
    {
        _asset.name = name;
        return this;
    }

    public ActorTraitBuilder SetDescription(string desc)
    {
        _asset.description = desc;
        return this;
    }

    public ActorTraitBuilder SetIcon(Sprite icon)
    {
        _asset.icon = icon;
        return this;
    }

    public ActorTraitBuilder SetCategory(ActorTraitCategory category)
    {
        _asset.category = category;
        return this;
    }

    /// <summary>
    /// Skips ids already in the list, so AddOpposite("x") twice leaves one "x"; the check is a
    /// linear scan.
    /// </summary>
    public ActorTraitBuilder AddOpposite(string traitId)
    {
        if (!_asset.oppositeTraitIds.Contains(traitId))
        {
            _asset.oppositeTraitIds.Add(traitId);
        }
        return this;
    }

    /// <summary>
    /// Stats go through the asset's stats object; the int, float and string overloads are chosen by
    /// the argument's compile-time type.
    /// </summary>
    public ActorTraitBuilder SetStat(string statName, int value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public ActorTraitBuilder SetStat(string statName, float value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public ActorTraitBuilder SetStat(string statName, string value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public ActorTraitAsset Build()
    {
        return _asset;
    }
}
