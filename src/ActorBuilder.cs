/*
 * Assembles one ActorAsset through chained calls: the constructor creates it, each setter writes
 * one field and returns the builder, and Build returns that same instance rather than a copy, so
 * calls made after Build still change it.
 */
using UnityEngine;

public class ActorBuilder
{
    private ActorAsset _asset;

    public ActorBuilder(string id)
    {
        _asset = new ActorAsset(id);
    }

    public ActorBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    public ActorBuilder SetSprite(Sprite sprite)
    {
        _asset.sprite = sprite;
        return this;
    }

    public ActorBuilder AddBehavior(AIBehavior behavior)
    {
        // Appends without checking for duplicates; AddTrait below behaves the same.
        _asset.defaultBehaviors.Add(behavior);
        return this;
    }

    public ActorBuilder SetSizeID(string sizeid)
    {
        _asset.sizeid = sizeid;
        return this;
    }

    public ActorBuilder SetSpeciesID(string speciesid)
    {
        _asset.speciesAssetId = speciesid;
        return this;
    }

    /// <summary>
    /// Overloads resolve by argument type: 5 binds here and 5f to the float one, while a double
    /// such as 1.5 matches none.
    /// </summary>
    public ActorBuilder SetStat(string statName, int value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public ActorBuilder SetStat(string statName, float value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public ActorBuilder SetStat(string statName, string value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }

    public ActorBuilder IsBlob(bool isBlob)
    {
        _asset.isblobby = isBlob;
        return this;
    }

    public ActorBuilder AddTrait(string traitId)
    {
        _asset.traitIds.Add(traitId);
        return this;
    }

    public ActorAsset Build()
    {
        return _asset;
    }
}
