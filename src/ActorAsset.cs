using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition of an actor kind: look, size, species, stats, traits and the behaviours every actor
/// of this kind shares.
/// </summary>
[Serializable]
public class ActorAsset : Asset
{
    public string displayName;
    public Sprite sprite;
    public string sizeid;
    public string speciesAssetId;
    public bool isblobby;

    /// <summary>
    /// One instance of each behaviour is shared by every actor built from this asset.
    /// </summary>
    public List<AIBehavior> defaultBehaviors = new List<AIBehavior>();
    public List<string> traitIds = new List<string>();
    public Stats stats = new Stats();

    /// <summary>
    /// Starts as the asset's id, so an actor is named from the NameAsset with the same id.
    /// </summary>
    public string nametemplateid;

    public ActorAsset(string id) : base(id)
    {
        nametemplateid = id;
    }
}
